/*
 * Sets up a fresh game for each test by clearing singletons and saved prefs and writing the test's
 * own BigDB JSON file. It then points the host at that file through environment variables and
 * boots GameStart for one frame. Tests call Start first, and Db, UI and IsOpen read the state it
 * built. Tests run one at a time because they share statics, this file and the environment.
 */
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a BigDB file of the test's own.
public static class Game
{
    /// <summary>
    /// JSON object body without its outer braces; tests make variants by replacing exact fragments,
    /// so changing spacing or order here breaks those Replace calls.
    /// </summary>
    public const string Tables = "'UserBase':{'u1':{'Level':2,'Exp':160,'Vip':60,'Fb':false,'NickName':'Ace','IconUrl':'ace','Country':'GB'}}," +
        "'PlayerCoins':{'u1':{'Coins':500}},'PlayerTech':{'u1':{'Last':3}},'CueFrags':{'u1':{}},'PlayerCups':{},'PlayerContest':{},'PurchaseOrder':{}";

    public static MainLeftTopUI Start(string tables, string facebookUserId = null)
    {
        Engine.Quit();
        // Nulls each type's private static field named exactly "instance" so singletons are
        // rebuilt; types without one are skipped by the null-conditional call.
        foreach (var type in typeof(GameStart).Assembly.GetTypes())
            type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
        PlayerPrefs.DeleteAll();
        var path = Application.dataPath + "/TestBigDB.json";
        File.WriteAllText(path, "{" + tables + "}");
        Environment.SetEnvironmentVariable("PLAYERIO_BIGDB", path);
        // A null id removes the variable, so a login without Facebook is the default.
        Environment.SetEnvironmentVariable("FB_USER_ID", facebookUserId);
        // "u1" must match the row keys in Tables.
        new GameObject("GameStart").AddComponent<GameStart>().userId = "u1";
        Engine.Frame(0.1f);
        return UI<MainLeftTopUI>("MainLeftTopUI");
    }

    public static T UI<T>(string name) where T : BaseUI => (T)UIManager.Instance.GetUI(name);

    public static bool IsOpen(string name) => UIManager.Instance.ContainsUI(name);

    /// <summary>
    /// Rereads the file on each call, so it sees what the game wrote since.
    /// </summary>
    public static JObject Db() => JObject.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERIO_BIGDB")));

    /// <summary>
    /// Swaps Console.Out for a StringWriter while the action runs, then puts the old writer back.
    /// </summary>
    public static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }
}
