/*
 * Tests smaller parts. One checks the notification helper as it schedules and clears through
 * AndroidNotificator, lists packages from ANDROID_PACKAGES and reports calls on the console.
 * Another checks PlayerIODBManager writing rows only into tables that already exist, and a third
 * checks that the AI solver base ends without a step.
 */
using System;
using System.Reflection;
using AI;
using com.jyk.androidpush.unityplugin;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class PartsTests
{
    [Fact]
    public void NotificationsReachThePlugIn()
    {
        var helper = NotificationPushHelper.Instance;
        helper.ShowNotification(1, "Free coins", "Come back", 60);
        helper.ShowNotification(2, "Gift", "Open it", 60, true);
        // Text is the product name, then the title and body, stored under the notification id.
        Assert.Equal(Application.productName + " - Free coins: Come back", AndroidNotificator.Scheduled[1]);
        helper.ClearNotifications();
        // Clearing removed id 1 and kept id 2, the one scheduled with the extra true argument.
        Assert.Equal(new[] { 2 }, AndroidNotificator.Scheduled.Keys);
        Environment.SetEnvironmentVariable("ANDROID_PACKAGES", "com.a,com.b");
        Assert.Equal(new[] { "com.a", "com.b" }, helper.GetPackageNameList());
        Assert.True(helper.PackageInstalled("com.b"));
        Assert.False(helper.PackageInstalled("com.c"));
        // As after a failed load: OnResume loads the plug-in again.
        typeof(NotificationPushHelper).GetField("m_ANObj", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(helper, null);
        var output = Game.Output(() =>
        {
            helper.OnResume();
            helper.AccountKitLogin();
            helper.AccountKitLogout();
        });
        // Each call prints one line, in call order.
        Assert.Equal("OnResume\nPhoneLogin\nPhoneLogOut\n", output);
    }

    [Fact]
    public void InsertDataSavesUnderTheUserIdInKnownTablesOnly()
    {
        Game.Start(Game.Tables);
        // PlayerCups exists in the file and gains a u7 row; Cups does not exist and is not
        // created.
        PlayerIODBManager.Instance.InsertData("PlayerCups", "u7", new DatabaseObject().Set("Cups", 3));
        PlayerIODBManager.Instance.InsertData("Cups", "u7", new DatabaseObject().Set("Cups", 3));
        Assert.Equal(3, (int)Game.Db()["PlayerCups"]["u7"]["Cups"]);
        Assert.Null(Game.Db()["Cups"]);
    }

    /// <summary>
    /// Minimal subclass so the base class can be built with a new AIBase.
    /// </summary>
    private class Solver : AiLogicSolverBase
    {
        public Solver() : base(new AIBase())
        {
        }
    }

    [Fact]
    public void SolveEndsAtOnce()
    {
        // The first MoveNext returning false means the enumeration yields no steps.
        Assert.False(new Solver().Solve().MoveNext());
    }
}
