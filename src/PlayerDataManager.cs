/*
 * Holds the current player's role data and loads its parts from BigDB. Each PlayerAssets subclass
 * names a table, fetches the row keyed by serverID and overrides Read to copy fields out. Later
 * Load calls return at once unless reload is set. GameStart chains the UserBase, coins and tech
 * loads in that order.
 */
using System;
using PlayerIOClient;
using UnityEngine;

public class PlayerDataManager
{
    private static PlayerDataManager instance;

    public static PlayerDataManager Instance
    {
        get { return instance ?? (instance = new PlayerDataManager()); }
    }

    /// <summary>
    /// A single RoleData made with the manager; GameStart fills its serverID after login.
    /// </summary>
    public RoleData currRoledata = new RoleData();
}

public class RoleData
{
    public string serverID;
    public UserBase userbase = new UserBase();
    public PlayerCoinsAssets playerCoinsAssets = new PlayerCoinsAssets();
    public PlayerTechAssets playerTechAssets = new PlayerTechAssets();
    public PlayerCupsAssets PlayerCupsAssets = new PlayerCupsAssets();
    public PlayerContestAssets playerContestAssets = new PlayerContestAssets();

    public void LoadIcon(string url, Action<Texture> onLoaded)
    {
        // Treats the url as a Resources path and calls back at once with whatever loads.
        onLoaded(Resources.Load<Texture>(url));
    }
}

public class PlayerAssets
{
    private readonly string table;
    private bool loaded;

    protected PlayerAssets(string table)
    {
        this.table = table;
    }

    public void Load(string serverID, Callback success, Callback<PlayerIOError> error, bool reload = false)
    {
        // Once loaded, success runs synchronously and the fields are left untouched unless reload
        // is true.
        if (loaded && !reload)
        {
            success();
            return;
        }
        DataManager.Instance.Client.BigDB.Load(table, serverID, obj =>
        {
            if (obj != null)
            {
                // A missing row leaves the fields at their defaults but still counts as loaded and
                // succeeds.
                Read(obj);
            }
            // Only a successful load sets the flag, so after an error the next Load fetches again.
            loaded = true;
            success();
        }, error);
    }

    protected virtual void Read(DatabaseObject obj)
    {
    }
}

public class UserBase : PlayerAssets
{
    public int Level;
    public int Exp;
    public int Vip;
    public bool Fb;
    public string NickName;
    public string IconUrl;
    public Texture countryIcon;

    public UserBase() : base("UserBase")
    {
    }

    protected override void Read(DatabaseObject obj)
    {
        Level = obj.GetInt("Level");
        Exp = obj.GetInt("Exp");
        Vip = obj.GetInt("Vip");
        Fb = obj.GetBool("Fb");
        NickName = obj.GetString("NickName");
        IconUrl = obj.GetString("IconUrl");
        // The stored country string picks a texture under the Country/ folder.
        countryIcon = Resources.Load<Texture>("Country/" + obj.GetString("Country"));
    }
}

public class PlayerCoinsAssets : PlayerAssets
{
    public int Coins;

    public PlayerCoinsAssets() : base("PlayerCoins")
    {
    }

    protected override void Read(DatabaseObject obj)
    {
        Coins = obj.GetInt("Coins");
        // Also sets the shared TimeManager's FreeCoinsTime, which makes FreeTimeIsInited true
        // unless the stored value is DateTime.MinValue.
        TimeManager.Instance.FreeCoinsTime = obj.GetDateTime("FreeCoinsTime");
    }
}

public class PlayerTechAssets : PlayerAssets
{
    public int Last, Force, Aim, Spin, Trace, Time, Exp, Coins;

    public PlayerTechAssets() : base("PlayerTech")
    {
    }

    protected override void Read(DatabaseObject obj)
    {
        Last = obj.GetInt("Last");
        Force = obj.GetInt("Force");
        Aim = obj.GetInt("Aim");
        Spin = obj.GetInt("Spin");
        Trace = obj.GetInt("Trace");
        Time = obj.GetInt("Time");
        Exp = obj.GetInt("Exp");
        Coins = obj.GetInt("Coins");
    }
}

/// <summary>
/// Without a Read override, Load only marks these assets as loaded.
/// </summary>
public class PlayerCupsAssets : PlayerAssets
{
    public PlayerCupsAssets() : base("PlayerCups")
    {
    }
}

public class PlayerContestAssets : PlayerAssets
{
    public PlayerContestAssets() : base("PlayerContest")
    {
    }
}
