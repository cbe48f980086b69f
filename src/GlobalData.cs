/*
 * Keeps in-memory logs behind a lazily created singleton. AppendLog stores plain strings and
 * AddAdvLog stores short and long text pairs as log objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class GlobalData
{
    public static string logString = string.Empty;
    private static GlobalData instance;
    public List<string> logList;
    public List<DORVEZALogObject> logObjects;

    public GlobalData()
    {
        logList = new List<string>();
        logObjects = new List<DORVEZALogObject>();
    }

    public static void Init(float startTime)
    {
    }

    public static GlobalData Instance()
    {
        if (instance == null)
        {
            instance = new GlobalData();
        }
        return instance;
    }

    public static void Update()
    {
    }

    public static void AppendLog(string log)
    {
        // logString is replaced, not extended, so it holds only the newest entry plus a newline.
        logString = log + "\n";
        Instance()._AppendLog(log);
    }

    void _AppendLog(string log)
    {
        logList.Add(log);
    }

    public static void AddAdvLog(string shortLog)
    {
        // The single-text form stores the same string as both the short and the long text.
        AddAdvLog(shortLog, shortLog);
    }

    public static void AddAdvLog(string shortLog, string longLog)
    {
        GetLogObjects().Add(new DORVEZALogObject(shortLog, longLog));
    }

    /// <summary>
    /// Returns null until something has created the instance, whereas GetLogObjects creates it on
    /// demand.
    /// </summary>
    public static List<string> GetLogs()
    {
        if (instance != null)
        {
            return instance.logList;
        }
        return null;
    }

    public static List<DORVEZALogObject> GetLogObjects()
    {
        return Instance().logObjects;
    }
}
