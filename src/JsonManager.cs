/*
 * Reads JSON config tables from Resources under Application.dataPath. The three static string
 * lists load when the class is first used. The language, technology, level and VIP tables load
 * when the single instance is created.
 */
using System.Collections.Generic;
using System.IO;
using DataTable;
using Newtonsoft.Json;
using UnityEngine;

public class JsonManager
{
    private static JsonManager instance;

    public static JsonManager Instance
    {
        get { return instance ?? (instance = new JsonManager()); }
    }

    public static List<string> delectSidList = Read<List<string>>("delectSidList");
    public static List<string> delectSimfList = Read<List<string>>("delectSimfList");
    public static List<string> zhangdanList = Read<List<string>>("zhangdanList");

    public Dictionary<int, string> languageConfigure = Read<Dictionary<int, string>>("languageConfigure");
    public List<TechnologyConfigure> technologyConfigure = Read<List<TechnologyConfigure>>("technologyConfigure");
    public List<int> levelConfigure = Read<List<int>>("levelConfigure");
    public List<int> vipConfigure = Read<List<int>>("vipConfigure");

    private static T Read<T>(string name)
    {
        // Reads dataPath/Resources/<name>.json, e.g. Resources/levelConfigure.json; a missing file
        // throws and fails the class or instance setup.
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(Application.dataPath + "/Resources/" + name + ".json"));
    }
}
