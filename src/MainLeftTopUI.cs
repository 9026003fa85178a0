/*
 * Drives the main menu's top-left panel: level, nickname, experience bar, avatar, VIP and country
 * icons, plus buttons that open the free coins, VIP, talent, chest and profile screens. Show hides
 * the badges and refreshes role info. On the first visit it waits 0.4 seconds in a coroutine, then
 * plays the slide-in tweens, sets visted, refreshes the Facebook button and checks the level gift
 * popup; later visits play the tweens at once, and Hide reverses them. Update watches the
 * free-coin timer to open the popup and set the gold badge. Several handlers reload player data
 * behind a Loading screen before creating their UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DataTable;
using Holoville.HOTween;
using PlayerIOClient;
using UnityEngine;

public class MainLeftTopUI : BaseUI
{
    public static Transform DiamondTrans = null;

    public TweenPosition roleinfo;
    public TweenPosition FbBtn;

    public TweenPosition btns;
    public UITexture roleicon;
    public UISprite rolelevelBg;
    public UILabel level;
    public UILabel nickName;
    public UIProgressBar progress;
    public GameObject RedIcon;
    public GameObject Gold_ReadIcon;

    public GameObject MaskGameObject;
    public UISprite VipIcon;

    public GameObject Video;
    public UITexture CountryTexture;

    public UILabel Gold_RedLabel;
    public UILabel Talent_RedLabel;
    /// <summary>
    /// Set once the first delayed show has played; after that Show plays the tweens immediately
    /// instead of starting the coroutine.
    /// </summary>
    private bool visted;

    /// <summary>
    /// Handle of the delayed show coroutine, kept so Hide can stop it.
    /// </summary>
    private Coroutine waitForShowCoroutine;

    /// <summary>
    /// Both callbacks of DeleteBatch go through here, so batches run one second apart and a failed
    /// batch still moves on to the next index.
    /// </summary>
    public IEnumerator WaitAndDeleteBatch(List<string> keys, string tableName, int start)
    {
        yield return new WaitForSeconds(1f);
        DeleteBatch(keys, tableName, start);
    }

    /// <summary>
    /// Deletes up to 500 of keys starting at index start, then schedules the next batch from
    /// the index after the last one taken. Example: 1200 keys run as 0..499, 500..999, 1000..1199,
    /// then a call with start 1200 collects nothing and stops.
    /// </summary>
    private void DeleteBatch(List<string> keys, string tableName, int start)
    {
        var batch = new List<string>();
        var temp = 0;
        for (var i = start; i < start + 500; i++)
        {
            if (i >= keys.Count)
                break;
            batch.Add(keys[i]);
            temp = i;
        }
        // When start is already past the end, temp stays 0 and becomes 1, but the batch is empty,
        // so the method returns before temp is used.
        temp++;

        if (batch.Count == 0)
        {
            return;
        }
        // Both callbacks schedule the next batch from temp, so the whole list is walked even after
        // a failure; on failure the keys of that batch are also written to the text file.
        DataManager.Instance.Client.BigDB.DeleteKeys(tableName, batch.ToArray(), () =>
        {
            Debug.Log(tableName + "delect success" + temp);

            StartCoroutine(WaitAndDeleteBatch(keys, tableName, temp));
        }, error =>
        {
            Debug.Log(tableName + "error:" + error.Message);

            StartCoroutine(WaitAndDeleteBatch(keys, tableName, temp));
            writeTofileList(batch, false);
        });
    }

    /// <summary>
    /// Logs the sizes of all three lists, but only zhangdanlist is deleted, from the PurchaseOrder
    /// table, starting at index 0.
    /// </summary>
    public void delects(List<string> sidList, List<string> galdarenSidList, List<string> zhangdanlist)
    {
        Debug.Log("sidList.Count:" + sidList.Count + ",galdarenSidList.Count:" + galdarenSidList.Count + ",zhandan.Count:" +
                  zhangdanlist.Count);

        DeleteBatch(zhangdanlist, "PurchaseOrder", 0);
    }

    /// <summary>
    /// Writes each item's ToString on its own line to answerdata.txt in the Resources folder under
    /// Application.dataPath.
    /// </summary>
    public static void writeTofileList<T>(List<T> slist, bool isDic)
    {
        var fs = new FileInfo(Application.dataPath + "/Resources/answerdata.txt");

        // AppendText keeps earlier lines, so keys from repeated failed batches build up in the
        // file instead of replacing each other.
        var sw = fs.Exists ? fs.AppendText() : fs.CreateText();
        for (var i = 0; i < slist.Count; i++)
        {
            sw.WriteLine(slist[i]);
        }
        sw.Flush();
        sw.Close();
    }

    private IEnumerator WaitForShow()
    {
        yield return new WaitForSeconds(0.4f);
        btns.PlayForward();
        roleinfo.PlayForward();
        FbBtn.PlayForward();
        // Until this line runs, every Show call takes the delayed path and starts another
        // coroutine.
        visted = true;
        RefreshFacebookBtn();
        PopUpLevelGiftUI.CheckLevelUpToShow();
    }

    public override void Show()
    {
        // The Facebook button is hidden when the account already has Facebook linked or
        // LoginChannel is 1; RefreshFacebookBtn applies the same rule again after the delayed
        // show.
        if (PlayerDataManager.Instance.currRoledata.userbase.Fb || DataManager.Instance.LoginChannel == 1)
        {
            NGUITools.SetActive(FbBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(FbBtn.gameObject, true);
        }
        // Both badges start hidden; Update turns the gold badge back on once free coins are due.
        Gold_ReadIcon.SetActive(false);
        RedIcon.SetActive(false);
        RedIconManager.Instance.RefreshReadIconChange();
        // btns stays hidden here until RefreshRoleInfo enables it for level 2 and above.
        btns.gameObject.SetActive(false);
        RefreshRoleInfo();
        if (!visted)
        {
            // 在界面播放动画之前，先把遮罩关闭
            UIManager.Instance.SetActive(MaskGameObject, false);
            // The handle is stored so Hide can stop the pending show.
            waitForShowCoroutine = StartCoroutine(WaitForShow());
        }
        else
        {
            btns.PlayForward();
            roleinfo.PlayForward();
            FbBtn.PlayForward();
        }
        RefreshCountry();
    }

    public override void Hide()
    {
        btns.PlayReverse();
        roleinfo.PlayReverse();
        FbBtn.PlayReverse();
        StopCoroutine(waitForShowCoroutine);
    }

    /// <summary>
    /// Minimum seconds between badge checks in Update; lastUpdateTime starts at -1, so the first
    /// check runs as soon as Time.time reaches 0.
    /// </summary>
    private float updateDeltaTime = 1.0f;
    private float lastUpdateTime = -1.0f; // 上次更新时的游戏时间 

    private void Update()
    {
        // Pressing H starts the batch deletion of JsonManager.zhangdanList.
        if (Input.GetKeyUp(KeyCode.H))
        {
            Debug.Log(">>");
            delects(JsonManager.delectSidList, JsonManager.delectSimfList, JsonManager.zhangdanList);
        }
        // This check runs every frame, before the one-second throttle: at 480 minutes or more
        // since the last free coins, with the elapsed minutes under 999999 and fewer than 20
        // coins, the free-coins popup is requested.
        if (TimeManager.Instance.GetFreeCoinsDeltaTime().TotalMinutes >= 8*60)
        {
            if (TimeManager.Instance.GetFreeCoinsDeltaTime().TotalMinutes < 999999 &&
                PlayerDataManager.Instance.currRoledata.playerCoinsAssets.Coins < 20)
            {
                OnPressFreeCoinsHandler();
            }
        }
        if (lastUpdateTime + updateDeltaTime > Time.time)
            return; // 如果这一次和上一次更新在相差时间还不到1f，就不更新 
        lastUpdateTime = Time.time;
        // Until the free timer is initialised, the gold badge stays hidden and the 8-hour check
        // below is skipped.
        if (TimeManager.Instance.FreeTimeIsInited == false)
        {
            NGUITools.SetActive(Gold_ReadIcon, false);
            return;
        }
        // Eight hours is the same threshold as the 480-minute check above, so the badge and the
        // automatic popup become due together.
        if (TimeManager.Instance.GetFreeCoinsDeltaTime().TotalHours >= 8)
        {
            NGUITools.SetActive(Gold_ReadIcon, true);
            Gold_RedLabel.text = "1";
        }
        else
        {
            NGUITools.SetActive(Gold_ReadIcon, false);
        }
    }

    public void RefreshRoleInfo()
    {
        // The button row only appears from level 2.
        if (PlayerDataManager.Instance.currRoledata.userbase.Level >= 2)
        {
            btns.gameObject.SetActive(true);
        }
        else
        {
            btns.gameObject.SetActive(false);
        }
        level.text = PlayerDataManager.Instance.currRoledata.userbase.Level.ToString();

        // Every refresh, including each Show, sends an analytics event with the current level.
        AnalyticsManager.Instance.CustomEvent("log", "info", "level" + PlayerDataManager.Instance.currRoledata.userbase.Level);

        nickName.text = PlayerDataManager.Instance.currRoledata.userbase.NickName;

        // Progress within the current level: experience above the previous level's threshold
        // divided by the gap between the previous and current thresholds. If GetExpByLevel returns
        // 100 for 2 and 250 for 3, a level 3 player with 175 exp gets (175-100)/(250-100) = 0.5.
        // The float cast on the numerator keeps the division from truncating.
        progress.value = (float)
            (PlayerDataManager.Instance.currRoledata.userbase.Exp -
             MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1))/
                             (MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level) -
                              MathHelper.Instance.GetExpByLevel(PlayerDataManager.Instance.currRoledata.userbase.Level - 1));

        //get icon
        PlayerDataManager.Instance.currRoledata.LoadIcon(PlayerDataManager.Instance.currRoledata.userbase.IconUrl,
            icon => { roleicon.mainTexture = icon; });

        // The sprite name is "vip" followed by whatever GetVipLevel returns, so the atlas needs a
        // sprite for each value it can give.
        VipIcon.spriteName = "vip" +
               MathHelper.Instance.GetVipLevel(PlayerDataManager.Instance.currRoledata.userbase.Vip);
    }

    public void RefreshCountry()
    {
        // With no country icon loaded, the previous texture stays in place.
        if (PlayerDataManager.Instance.currRoledata.userbase.countryIcon != null)
        {
            CountryTexture.mainTexture = PlayerDataManager.Instance.currRoledata.userbase.countryIcon;
        }
    }

    /// <summary>
    /// Registers a one-shot handler that calls Show when roleinfo next finishes and then removes
    /// itself; oncetemp is assigned before the tween can fire, so the lambda can find and remove
    /// it.
    /// </summary>
    public void OnFinished()
    {
        EventDelegate oncetemp = null;
        oncetemp = EventDelegate.Add(roleinfo.onFinished, () =>
        {
            Show();
            roleinfo.RemoveOnFinished(oncetemp);
        });
    }

    public void OnOPressFaceBookHanlder()
    {
        if (FacebookHandler.Instance != null)
        {
            // After login, if the bottom-left panel exists, a reward animation is queued from its
            // Facebook reward transform toward MainRightTopUI with arguments 0 and 5. Login
            // channel 1 is then saved in PlayerPrefs and the profile bind request is sent.
            FacebookHandler.Instance.Login(aToken =>
            {
                if (UIManager.Instance.ContainsUI("MainLeftBottomUI"))
                {
                    var mainLeftBottomUI = UIManager.Instance.GetUI("MainLeftBottomUI") as MainLeftBottomUI;
                    var goldAndDiamondData = new GoldAndDiamondData("MainRightTopUI", 0, 5, mainLeftBottomUI.FaceBookRewardTrans);
                    GoldAndDiamongManager.Instance.Add(goldAndDiamondData);
                }
                PlayerPrefs.SetInt("loginChannel", 1);
                // The bound profile id is the Facebook user id with the "galdaren" prefix.
                PlayerIODataBaseServerSessionManager.Instance.MyRoom.ReqBindProfile("galdaren" + aToken.UserId);
            });
        }
    }

    public void OnPressFreeCoinsHandler()
    {
        // Returning early while the popup exists keeps the per-frame call in Update from stacking
        // popups.
        if (UIManager.Instance.ContainsUI("PopUpFreeCoinsUI"))
        {
            return;
        }
        //Event
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressFreecoins", "all");
        //First Touch Counter
        Eventmanager.Instance.AddState((long) Eventid.MMPress);
        // The "firstin" event is sent only when OnState reports true for this button's id; the
        // other menu handlers follow the same pattern.
        if (Eventmanager.Instance.OnState((long) Eventid.MMPress_FreeCoin))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressFreecoins", "firstin");
        }
        Eventmanager.Instance.AddState((long) Eventid.InSession_FreeCoin);
        UIManager.Instance.CreateUI("PopUpFreeCoinsUI");
    }

    public void OnPressVIPHandler()
    {
        //Event
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressVIP", "all");
        //First Touch Counter
        Eventmanager.Instance.AddState((long) Eventid.MMPress);
        if (Eventmanager.Instance.OnState((long) Eventid.MMPress_Vip))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressVIP", "firstin");
        }

        // Loading stays up until userbase reloads. On success the VIP popup opens; on failure
        // Loading is hidden and a warning built from language entries 490 and 608 is shown, whose
        // button hides WarnningUI.
        UIManager.Instance.CreateUI("Loading");
        PlayerDataManager.Instance.currRoledata.userbase.Load(PlayerDataManager.Instance.currRoledata.serverID, () =>
        {
            UIManager.Instance.Hide("Loading");
            UIManager.Instance.CreateUI("PopUpVIPUI");
        }, delegate(PlayerIOError value)
        {
            UIManager.Instance.Hide("Loading");
            WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490],
                        JsonManager.Instance.languageConfigure[608], () =>
                        { UIManager.Instance.Hide("WarnningUI"); }));
        }, true);
    }

    public void OnPressVideoHandler()
    {
        UIManager.Instance.CreateUI("PopUpVideoUI");
    }

    public void OnPressTalentHandler()
    {
        //Event
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressTalent", "all");
        //First Touch Counter
        Eventmanager.Instance.AddState((long) Eventid.MMPress);
        if (Eventmanager.Instance.OnState((long) Eventid.MMPress_Talent))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressTalent", "firstin");
        }
        UIManager.Instance.CreateUI("Loading");
        // Reloads tech assets first so TechnologyUI opens with current points; the failure path
        // matches the VIP handler.
        PlayerDataManager.Instance.currRoledata.playerTechAssets.Load(
            PlayerDataManager.Instance.currRoledata.serverID, () =>
            {
                UIManager.Instance.Hide("Loading");
                UIManager.Instance.CreateUI("TechnologyUI");
            }, delegate(PlayerIOError value)
            {
                UIManager.Instance.Hide("Loading");
                WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490],
                            JsonManager.Instance.languageConfigure[608], () =>
                            { UIManager.Instance.Hide("WarnningUI"); }));
            });
    }

    public void OnPressTreasurehandler()
    {
        //Event
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressChest", "all");
        //First Touch Counter
        Eventmanager.Instance.AddState((long) Eventid.MMPress);
        if (Eventmanager.Instance.OnState((long) Eventid.MMPress_Chest))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressChest", "firstin");
        }

        // Analytics are recorded even when chest data isn't ready; the chest UI only opens after
        // CueFragsManager finishes init.
        if (!CueFragsManager.Instance.InitFinished)
            return;

        UIManager.Instance.CreateUI("OpenBoxUI");
    }
    public void OnPressRoleInfoHandler()
    {
        //Event
        AnalyticsManager.Instance.CustomEvent("mainmenu", "pressRoleInfo", "all");
        //First Touch Counter
        Eventmanager.Instance.AddState((long) Eventid.MMPress);
        if (Eventmanager.Instance.OnState((long) Eventid.MMPress_Profile))
        {
            AnalyticsManager.Instance.CustomEvent("mainmenu", "pressRoleInfo", "firstin");
        }

        // Two loads start together. The cups success callback is empty, so Loading is hidden and
        // the profile opens only when the contest load succeeds; either failure hides Loading and
        // warns.
        UIManager.Instance.CreateUI("Loading");
        PlayerDataManager.Instance.currRoledata.PlayerCupsAssets.Load(PlayerDataManager.Instance.currRoledata.serverID,
            () =>
            {
            }, delegate(PlayerIOError value)
            {
                UIManager.Instance.Hide("Loading");
                WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490],
                        JsonManager.Instance.languageConfigure[608], () =>
                        { UIManager.Instance.Hide("WarnningUI"); }));
            });

        PlayerDataManager.Instance.currRoledata.playerContestAssets.Load(
            PlayerDataManager.Instance.currRoledata.serverID, () =>
            {
                UIManager.Instance.Hide("Loading");
                UIManager.Instance.CreateUI("PlayerProfileUI");
            }, delegate(PlayerIOError value)
            {
                UIManager.Instance.Hide("Loading");
                WarnningUI.AddWarnning(new WarnningStruct(JsonManager.Instance.languageConfigure[490],
                        JsonManager.Instance.languageConfigure[608], () =>
                        { UIManager.Instance.Hide("WarnningUI"); }));
            });
    }

    #region technology
    /// <summary>
    /// TotalPoint becomes the largest next-level cost across all technologies. The talent badge
    /// shows when the unspent points (Last) cover that cost.
    /// </summary>
    public void RefreshReadIcon()
    {
        // LevelPoint runs twice for any index that raises the maximum, and each run rewrites the
        // shared fields configure, points and NeedPoint.
        TotalPoint = 0;
        for (var i = 0;i < JsonManager.Instance.technologyConfigure.Count;i++)
        {

            if (TotalPoint < LevelPoint(i))
            {
                TotalPoint = LevelPoint(i);
            }
        }
        // Example: if the largest next cost is 5 and Last is 6, the badge shows with label "1".
        if (PlayerDataManager.Instance.currRoledata.playerTechAssets.Last >= TotalPoint)
        {
            RedIcon.gameObject.SetActive(true);
            Talent_RedLabel.text = "1";
        }else
        {
            RedIcon.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Largest next-level cost found by the latest RefreshReadIcon.
    /// </summary>
    private int TotalPoint;

    /// <summary>
    /// Scratch state written by each LevelPoint call and read back within it.
    /// </summary>
    private TechnologyConfigure configure;
        private int points;
        private Int32 NeedPoint;
        /// <summary>
        /// Maps indices 0 to 6 to the Force, Aim, Spin, Trace, Time, Exp and Coins points, in
        /// technologyConfigure order, then returns the points needed for that technology's next
        /// level.
        /// </summary>
        private Int32 LevelPoint(int index)
        {
            configure = JsonManager.Instance.technologyConfigure[index];
            if (index == 0) points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Force;
            else if (index == 1) points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Aim;
            else if (index == 2) points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Spin;
            else if (index == 3) points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Trace;
            else if (index == 4) points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Time;
            else if (index == 5) points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Exp;
            else if (index == 6) points = PlayerDataManager.Instance.currRoledata.playerTechAssets.Coins;
            int currLevel = MathHelper.Instance.CalculateTechLevel(configure, points);

            if (currLevel < 1)
            {
                // 当前技能科技的点数小于第1级所需要的点数
                NeedPoint = 1;
            }
            else if (currLevel < 19)
            {
                
               // The cost is the gap between the thresholds at currLevel and currLevel - 1,
               // clipped so points plus cost never exceed 60. With thresholds 30 and 20 and 55
               // points, the cost is 10; 55 + 10 > 60, so it becomes 5.
               NeedPoint = configure.NeedPoints[currLevel] - configure.NeedPoints[currLevel - 1];
                if (points + NeedPoint > 60)
                {
                    NeedPoint = 60 - points;
                }
                else
                {
                    NeedPoint = configure.NeedPoints[currLevel] - configure.NeedPoints[currLevel - 1];
                }
            }
               
            return NeedPoint;
        }
    #endregion

    
    /// <summary>
    /// 检查是FB按钮的隐藏
    /// </summary>
    
    public void RefreshFacebookBtn()
    {
        // Same rule as at the start of Show, re-applied after the delayed show in case the
        // Facebook state changed meanwhile.
        if (PlayerDataManager.Instance.currRoledata.userbase.Fb || DataManager.Instance.LoginChannel == 1)
        {
            NGUITools.SetActive(FbBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(FbBtn.gameObject, true);
        }
    }
}
