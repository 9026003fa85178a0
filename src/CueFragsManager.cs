/*
 * Loads the CueFrags row keyed by the current role's serverID and sets InitFinished when it
 * arrives. serverID must already be set, and errors are only logged, leaving the flag false.
 */
using UnityEngine;

public class CueFragsManager
{
    private static CueFragsManager instance;

    public static CueFragsManager Instance
    {
        get { return instance ?? (instance = new CueFragsManager()); }
    }

    public bool InitFinished;

    public void Init()
    {
        DataManager.Instance.Client.BigDB.Load("CueFrags", PlayerDataManager.Instance.currRoledata.serverID,
            obj => { InitFinished = true; }, error => { Debug.Log(error.Message); });
    }
}
