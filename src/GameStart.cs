/*
 * Boots the game on Start: it adds the Facebook handler and authenticates by userId. It then
 * stores the client and loads user base, coins and tech data one after another before creating the
 * four main menu UIs. Failures are only logged.
 */
using System.Collections.Generic;
using PlayerIOClient;
using UnityEngine;

public class GameStart : MonoBehaviour
{
    public string userId;

    private void Start()
    {
        gameObject.AddComponent<FacebookHandler>();
        PlayerIO.Authenticate("game", "public", new Dictionary<string, string> { { "userId", userId } }, null, client =>
        {
            DataManager.Instance.Client = client;
            var roledata = PlayerDataManager.Instance.currRoledata;
            // serverID must be set before the CueFrags and asset loads, which key their rows by
            // it.
            roledata.serverID = client.ConnectUserId;
            CueFragsManager.Instance.Init();
            PlayerIODataBaseServerSessionManager.Instance.Connect(client);
            // Each load starts only after the previous one succeeds; any error ends the chain, so
            // no menu opens.
            roledata.userbase.Load(roledata.serverID, () =>
                roledata.playerCoinsAssets.Load(roledata.serverID, () =>
                    roledata.playerTechAssets.Load(roledata.serverID, OpenMainMenu, OnError), OnError), OnError);
        }, OnError);
    }

    private void OpenMainMenu()
    {
        UIManager.Instance.CreateUI("MainLeftTopUI");
        UIManager.Instance.CreateUI("MainLeftBottomUI");
        UIManager.Instance.CreateUI("MainRightBottomUI");
        UIManager.Instance.CreateUI("MainMultiplayerMatch3DUI");
    }

    private void OnError(PlayerIOError error)
    {
        Debug.Log(error.Message);
    }
}
