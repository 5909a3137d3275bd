/*
 * Saves a list of unlocked gate names as indented JSON in gateconfig.json under the working
 * directory. ReadGateUnLockFileJson must run before any write, since it creates both the list and
 * the serializer settings. A missing file, or a file holding JSON null, gives an empty list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ReadFileJson
{
    public static ReadFileJson Instance;

    public static string path = Path.Combine(Directory.GetCurrentDirectory(), "gateconfig.json");

    static JsonSerializerSettings setting=null;
    public static List<string> gateUnLockNameList = null;

    public static void ReadGateUnLockFileJson()
    {
        if (gateUnLockNameList != null)
        {
            gateUnLockNameList.Clear();
        }

        setting = new JsonSerializerSettings();
        setting.Formatting = Newtonsoft.Json.Formatting.Indented;
        setting.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        gateUnLockNameList = File.Exists(path) ? JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(path)) : null;

        if (gateUnLockNameList == null)
        {
            gateUnLockNameList = new List<string>();
        }
    }

    public static List<string> GetGateUnLockNameList()
    {
        return gateUnLockNameList;
    }


    public static void WirteGateUnLockFileJson(string newInfo)
    {
        // Appends the new name and then rewrites the whole file with the full list; duplicates are
        // stored as given.
        gateUnLockNameList.Add(newInfo);


        string gateUnLockInfo = JsonConvert.SerializeObject(gateUnLockNameList, setting);

        Debug.Log("a:" + gateUnLockInfo);
        File.WriteAllText(path, gateUnLockInfo);

    }

}
