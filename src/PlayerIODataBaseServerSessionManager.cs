/*
 * Joins, or creates, a Session room named after the user's connect id and stores the connection,
 * wrapped in a SessionRoom, as MyRoom. MyRoom stays null until the join succeeds, and errors are
 * only logged.
 */
using PlayerIOClient;
using UnityEngine;

public class PlayerIODataBaseServerSessionManager
{
    private static PlayerIODataBaseServerSessionManager instance;

    public static PlayerIODataBaseServerSessionManager Instance
    {
        get { return instance ?? (instance = new PlayerIODataBaseServerSessionManager()); }
    }

    public SessionRoom MyRoom;

    public void Connect(Client client)
    {
        client.Multiplayer.CreateJoinRoom(client.ConnectUserId, "Session", true, null, null,
            connection => { MyRoom = new SessionRoom(connection); }, error => { Debug.Log(error.Message); });
    }
}

public class SessionRoom
{
    private readonly Connection connection;

    public SessionRoom(Connection connection)
    {
        this.connection = connection;
    }

    public void ReqBindProfile(string profileId)
    {
        // Sends a ReqBindProfile message carrying the profile id.
        connection.Send("ReqBindProfile", profileId);
    }
}
