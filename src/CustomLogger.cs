/*
 * Static logging helpers over Unity's Debug. Show fills the @1 to @5 placeholders and logs the
 * result as an error, while the others add names, JSON-serialized data and color tags.
 */
using Newtonsoft.Json;
using UnityEngine;

public static class CustomLogger
{
    public static void Show(Region region, string content, string param1 = "", string param2 = "", string param3 = "", string param4 ="", string param5 ="")
    {
        // Replacements run in order, so text inserted for @1 that contains @2 is replaced again,
        // and unused placeholders become empty; "hp @1/@2" with "5" and "10" logs "hp 5/10".
        content = content.Replace("@1", param1);
        content = content.Replace("@2", param2);
        content = content.Replace("@3", param3);
        content = content.Replace("@4", param4);
        content = content.Replace("@5", param5);
        Debug.LogError(region + "  ---------------  " + content);
    }

    public static void LogAPI(string name, object data)
    {
        Log("API", name, data);
    }

    public static void LogSocket(string name, object data)
    {
        Log("<color=#CC423B>NEWSOCKET", name, data);
    }

    private static void Log(string key, string name, object data)
    {
        // The format always ends with a closing color tag, and only LogSocket's key supplies the
        // opening one.
        Debug.Log(string.Format("{0}---- {1}: {2}</color>", key, name.ToUpper(), JsonConvert.SerializeObject(data)));
    }
    
    public static void LogEDG(string msg)
    {
        Debug.Log(string.Format("<color=#CC423B>{0}</color>", msg));
    }

    public static void LogJALBEBEX(string msg)
    {
        Debug.Log(msg);
    }
    public static void LogErrorOfOther(string msg)
    {
        Debug.Log(string.Format("<color=#CC423B>{0}</color>", msg));
    }
}
