/*
 * xUnit tests that boot the game through Game.Start and drive the main menu panels. Each test
 * builds its database by replacing fragments of Game.Tables and advances time with Engine.Frame.
 * They check the profile fields, show and hide timing, the free-coin badge, purchase order
 * handling on the H key, Facebook binding, popup buttons, the talent and level gift triggers, and
 * the room carousel.
 */
using System;
using System.IO;
using System.Linq;
using DataTable;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void MainMenuOpensFilledFromThePlayer()
    {
        var ui = Game.Start(Game.Tables);
        // From the u1 row: Vip 60 is expected as sprite vip2, and Exp 160 at Level 2 as a progress
        // of 0.4 within three decimals.
        Assert.Equal(("2", "Ace", "vip2"), (ui.level.text, ui.nickName.text, ui.VipIcon.spriteName));
        Assert.Equal(0.4f, ui.progress.value, 3);
        Assert.Equal(("ace", "Country/GB"), (ui.roleicon.mainTexture.name, ui.CountryTexture.mainTexture.name));
        Assert.True(ui.btns.gameObject.activeSelf && ui.FbBtn.gameObject.activeSelf);
        // Start already ran 0.1s, so at 0.4s roleinfo is still off and by 0.6s it is on.
        Engine.Frame(0.3f);
        Assert.False(ui.roleinfo.enabled);
        Engine.Frame(0.2f);
        Assert.True(ui.roleinfo.enabled && ui.btns.enabled && ui.FbBtn.enabled);
        // With loginChannel 1 set, a fresh Show hides the Facebook button.
        PlayerPrefs.SetInt("loginChannel", 1);
        ui.Show();
        Assert.False(ui.FbBtn.gameObject.activeSelf);
        // With Level 1 and Fb true together, neither the button row nor the Facebook button shows.
        ui = Game.Start(Game.Tables.Replace("'Level':2", "'Level':1").Replace("'Fb':false", "'Fb':true"));
        Assert.False(ui.btns.gameObject.activeSelf || ui.FbBtn.gameObject.activeSelf);
    }

    [Fact]
    public void HidePlaysBackAndOnFinishedShowsOnce()
    {
        var ui = Game.Start(Game.Tables);
        Engine.Frame(0.5f);
        Engine.Frame(1f);
        ui.OnFinished();
        ui.Hide();
        Assert.True(ui.roleinfo.enabled && ui.btns.enabled && ui.FbBtn.enabled);
        // Clearing the text shows whether a later frame writes it again: once after Hide, then not
        // on the next two frames.
        ui.level.text = null;
        Engine.Frame(1f);
        Assert.Equal("2", ui.level.text);
        ui.level.text = null;
        Engine.Frame(1f);
        Engine.Frame(1f);
        Assert.Null(ui.level.text);
    }

    /// <summary>
    /// 9 hours with 10 coins gives popup and badge, 500 coins gives only the badge, and 7 hours or
    /// no time gives neither.
    /// </summary>
    [Theory]
    [InlineData(null, 10, false, false)]
    [InlineData(9, 10, true, true)]
    [InlineData(9, 500, false, true)]
    [InlineData(7, 10, false, false)]
    public void FreeCoinsBadgeAndPopUp(int? hoursAgo, int coins, bool popUp, bool badge)
    {
        // A null hoursAgo leaves FreeCoinsTime out; otherwise it is a round-trip "o" UTC timestamp
        // that many hours back.
        var time = hoursAgo == null ? "" : ",'FreeCoinsTime':'" + DateTime.UtcNow.AddHours(-hoursAgo.Value).ToString("o") + "'";
        var ui = Game.Start(Game.Tables.Replace("'Coins':500", "'Coins':" + coins + time));
        Engine.Frame(1f);
        Assert.Equal((popUp, badge), (Game.IsOpen("PopUpFreeCoinsUI"), ui.Gold_ReadIcon.activeSelf));
        Assert.Equal(badge ? "1" : null, ui.Gold_RedLabel.text);
    }

    [Fact]
    public void HKeyDeletesOrdersInBatchesOrWritesThemDown()
    {
        // 1200 orders; pressing H deletes 500 per frame, leaving 700, then 200, then 0.
        var keys = Enumerable.Range(0, 1200).Select(i => "o" + i).ToList();
        Game.Start(Game.Tables.Replace("'PurchaseOrder':{}", "'PurchaseOrder':{'" + string.Join("':{},'", keys) + "':{}}"));
        JsonManager.zhangdanList = keys;
        foreach (var left in new[] { 700, 200, 0 })
        {
            Engine.Frame(1.05f, left == 700 ? KeyCode.H : KeyCode.None);
            Assert.Equal(left, Game.Db()["PurchaseOrder"].Count());
        }
        var answers = Application.dataPath + "/Resources/answerdata.txt";
        // Deleted first so the lines read below come from this run.
        File.Delete(answers);
        // With no PurchaseOrder table, H writes the zhangdanList keys to the file, one per line.
        Game.Start(Game.Tables.Replace(",'PurchaseOrder':{}", ""));
        JsonManager.zhangdanList = keys.Take(2).ToList();
        Engine.Frame(0.1f, KeyCode.H);
        Assert.Equal(new[] { "o0", "o1" }, File.ReadAllLines(answers));
    }

    [Fact]
    public void FacebookLoginBindsTheProfileAndRewards()
    {
        var ui = Game.Start(Game.Tables);
        ui.OnOPressFaceBookHanlder();
        // Without FB_USER_ID the handler leaves LoginChannel at 0.
        Assert.Equal(0, DataManager.Instance.LoginChannel);
        ui = Game.Start(Game.Tables, "42");
        Assert.Contains("ReqBindProfile galdaren42", Game.Output(ui.OnOPressFaceBookHanlder));
        Assert.Equal(1, DataManager.Instance.LoginChannel);
        // Exactly one reward of 5, flying from FaceBookRewardTrans to MainRightTopUI.
        var reward = GoldAndDiamongManager.Instance.rewards.Single();
        Assert.Equal(("MainRightTopUI", 5), (reward.targetUI, reward.count));
        Assert.Same(Game.UI<MainLeftBottomUI>("MainLeftBottomUI").FaceBookRewardTrans, reward.from);
        // With MainLeftBottomUI hidden, a second press adds no reward.
        UIManager.Instance.Hide("MainLeftBottomUI");
        ui.OnOPressFaceBookHanlder();
        Assert.Single(GoldAndDiamongManager.Instance.rewards);
    }

    [Fact]
    public void ButtonsOpenTheirPopUpsOrWarn()
    {
        var ui = Game.Start(Game.Tables);
        ui.OnPressVIPHandler();
        ui.OnPressTalentHandler();
        ui.OnPressRoleInfoHandler();
        ui.OnPressVideoHandler();
        ui.OnPressFreeCoinsHandler();
        Assert.All(new[] { "PopUpVIPUI", "TechnologyUI", "PlayerProfileUI", "PopUpVideoUI", "PopUpFreeCoinsUI" }, name => Assert.True(Game.IsOpen(name)));
        Assert.False(Game.IsOpen("Loading"));
        // A second press on free coins prints nothing.
        Assert.Empty(Game.Output(ui.OnPressFreeCoinsHandler));
        ui = Game.Start(Game.Tables);
        var db = Game.Db();
        // UserBase is removed from the file after start; talent still opens, but VIP shows a
        // warning built from language entries 490 and 608.
        db.Remove("UserBase");
        File.WriteAllText(Environment.GetEnvironmentVariable("PLAYERIO_BIGDB"), db.ToString());
        ui.OnPressTalentHandler();
        Assert.True(Game.IsOpen("TechnologyUI"));
        ui.OnPressVIPHandler();
        Assert.False(Game.IsOpen("PopUpVIPUI"));
        var warnning = Game.UI<WarnningUI>("WarnningUI");
        var language = JsonManager.Instance.languageConfigure;
        Assert.Equal((language[490], language[608]), (warnning.title.text, warnning.content.text));
        warnning.OnPressOkHandler();
        Assert.False(Game.IsOpen("WarnningUI"));
    }

    [Fact]
    public void TreasureOpensOnlyOnceCueFragmentsLoaded()
    {
        // Without a CueFrags row for u1 the box does not open.
        Game.Start(Game.Tables.Replace("'CueFrags':{'u1':{}},", "")).OnPressTreasurehandler();
        Assert.False(Game.IsOpen("OpenBoxUI"));
        Game.Start(Game.Tables).OnPressTreasurehandler();
        Assert.True(Game.IsOpen("OpenBoxUI"));
    }

    [Fact]
    public void TalentBadgeShowsWhenLastCoversTheLargestNextCost()
    {
        var ui = Game.Start(Game.Tables);
        var tech = PlayerDataManager.Instance.currRoledata.playerTechAssets;
        // Seven references to one config whose NeedPoints run from 10 to 60.
        JsonManager.Instance.technologyConfigure = Enumerable.Repeat(new TechnologyConfigure { NeedPoints = new[] { 10, 20, 30, 40, 50, 60 } }, 7).ToList();
        // At Force 0 the badge appears between Last 0 and 1; at Force 55 it appears between Last 4
        // and 5.
        foreach (var (force, last, shown) in new[] { (0, 0, false), (0, 1, true), (55, 4, false), (55, 5, true) })
        {
            (tech.Force, tech.Last) = (force, last);
            ui.RefreshReadIcon();
            Assert.Equal(shown, ui.RedIcon.activeSelf);
        }
    }

    [Fact]
    public void LevelGiftOpensWhenTheLevelRoseSinceTheLastCheck()
    {
        Game.Start(Game.Tables);
        Engine.Frame(0.5f);
        Assert.False(Game.IsOpen("PopUpLevelGiftUI"));
        Game.Start(Game.Tables);
        // Set after Start, which clears prefs; a stored level of 1 below the player's 2 opens the
        // gift, while no stored value does not.
        PlayerPrefs.SetInt("levelGiftLevel", 1);
        Engine.Frame(0.5f);
        Assert.True(Game.IsOpen("PopUpLevelGiftUI"));
    }

    [Fact]
    public void RightBottomPanelShowsAndOpensItsPopUps()
    {
        Game.Start(Game.Tables);
        var ui = Game.UI<MainRightBottomUI>("MainRightBottomUI");
        // Same timing as the left-top panel: off at 0.4s and on by 0.6s, then replayed once after
        // Hide.
        Engine.Frame(0.3f);
        Assert.False(ui.ShowIn.enabled);
        Engine.Frame(0.2f);
        Assert.True(ui.ShowIn.enabled);
        Engine.Frame(1f);
        ui.OnFinished();
        ui.Hide();
        Engine.Frame(1f);
        Assert.True(ui.ShowIn.enabled);
        Engine.Frame(1f);
        Assert.False(ui.ShowIn.enabled);
        ui.OnPressVipPanel();
        ui.OnPressEmailPanel();
        ui.OnPressRankListHandler();
        Assert.All(new[] { "PopUpVIPUI", "PopUpActivityUI", "PopUpRankingListUI" }, name => Assert.True(Game.IsOpen(name)));
    }

    [Fact]
    public void RoomCarouselEnablesOnlyTheCentredRoom()
    {
        Game.Start(Game.Tables);
        var ui = Game.UI<MainMultiplayerMatch3DUI>("MainMultiplayerMatch3DUI");
        var rooms = Enumerable.Range(0, 3).Select(i => (ContestButtonComponentUI)UIManager.Instance.GetComponentUI("ContestButtonComponentUI", i)).ToList();
        Assert.Equal(new[] { "Beginner", "Pro", "Master" }, rooms.Select(room => room.RoomName.text));
        // Rooms are laid out 1485 units apart.
        Assert.Equal(new[] { 0f, 1485f, 2970f }, rooms.Select(room => room.transform.localPosition.x));
        ui.ScrollView.isDragging = true;
        // While dragging, all buttons stay off, and the room under the centre scales to 1 while
        // its neighbours scale to 0.8.
        ui.scrollView.localPosition = new Vector3(-1485, 0, 0);
        Engine.Frame(0.1f);
        Assert.All(rooms, room => Assert.False(room.EnterButton.enabled || room.InfoButton.enabled));
        Assert.Equal(new[] { 0.8f, 1f, 0.8f }, rooms.Select(room => room.transform.localScale.x));
        ui.ScrollView.isDragging = false;
        // Once dragging stops, only the centred room gets both buttons enabled.
        ui.CenterOnChild.centeredObject = rooms[1].gameObject;
        Engine.Frame(0.1f);
        Assert.Equal(new[] { false, true, false }, rooms.Select(room => room.EnterButton.enabled && room.InfoButton.enabled));
        // Destroying the panel also unregisters its room components.
        UnityEngine.Object.Destroy(ui.gameObject);
        Assert.Null(UIManager.Instance.GetComponentUI("ContestButtonComponentUI", 0));
    }
}
