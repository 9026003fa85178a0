/*
 * Holds the Player.IO client that GameStart stores after login, and reads the login channel from
 * PlayerPrefs, which is 0 when unset.
 */
using PlayerIOClient;
using UnityEngine;

public class DataManager
{
    private static DataManager instance;

    public static DataManager Instance
    {
        get { return instance ?? (instance = new DataManager()); }
    }

    public Client Client;

    public int LoginChannel
    {
        get { return PlayerPrefs.GetInt("loginChannel"); }
    }
}
