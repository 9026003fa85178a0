/*
 * Counts hits per state id and remembers which ids were touched, through a lazily created single
 * instance.
 */
using System.Collections.Generic;

public enum Eventid
{
    MMPress,
    MMPress_FreeCoin,
    InSession_FreeCoin,
    MMPress_Vip,
    MMPress_Talent,
    MMPress_Chest,
    MMPress_Profile
}

public class Eventmanager
{
    private static Eventmanager instance;
    private readonly Dictionary<long, int> counts = new Dictionary<long, int>();
    private readonly HashSet<long> touched = new HashSet<long>();

    public static Eventmanager Instance
    {
        get { return instance ?? (instance = new Eventmanager()); }
    }

    public void AddState(long id)
    {
        // A missing id counts from 0, so the first AddState stores 1.
        counts[id] = counts.GetValueOrDefault(id) + 1;
    }

    public bool OnState(long id)
    {
        // True only the first time an id is seen.
        return touched.Add(id);
    }
}
