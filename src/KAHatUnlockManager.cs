/*
 * Keeps the static, ordered list of hats and answers lookups on it. The static constructor fills
 * the list in rising score order and can clear every saved unlock when the build asks for a reset
 * each session. Lookups find the first locked hat, pick a hat by score or by match type, and
 * GetPrefabWithData loads a hat's prefab from Resources.
 */
using UnityEngine;
using System.Collections.Generic;

public static class KAHatUnlockManager
{
    private static readonly string k_ResourcePath;
    public static List<KAHatUnlockData> hatUnlockData;

    static KAHatUnlockManager()
    {
        k_ResourcePath = "Hats/{0}";

        // Entries must stay in ascending score order, because GetHatUnlockDataWithScore stops at
        // the first higher score and GetNextUnlockableHatData takes the earliest locked hat.
        hatUnlockData = new List<KAHatUnlockData>();

        hatUnlockData.Add(new KAHatUnlockData(30, "viking", CHMatchType.Green , "ACHIEVEMENT_ID_VIKING"));
        hatUnlockData.Add(new KAHatUnlockData(100, "fez", CHMatchType.Yellow, "ACHIEVEMENT_ID_FEZ"));
        hatUnlockData.Add(new KAHatUnlockData(200, "feather_headband", CHMatchType.Red, "ACHIEVEMENT_ID_FEATHER_HEADBAND"));
        hatUnlockData.Add(new KAHatUnlockData(500, "crown", CHMatchType.Blue, "ACHIEVEMENT_ID_CROWN"));
        hatUnlockData.Add(new KAHatUnlockData(800, "pharrel", CHMatchType.Green, "ACHIEVEMENT_ID_PHARREL", new Vector3(0.16f, 0.237f, 0),
            new Vector3(358.75f, 1.2f, 355.5f)));

        // The static constructor runs once, on the class's first use, so this reset happens at
        // most once per run.
        if (LORRITRA.Build.ResetHatsEverySession) { SetAllHatsUnlocked(false); }
    }

    static void SetAllHatsUnlocked(bool isUnlocked)
    {
        foreach (KAHatUnlockData data in hatUnlockData) { data.IsUnlocked = isUnlocked; }
    }

    /// <summary>
    /// Gets the prefab of the next locked Hat. If all are unlocked => NULL
    /// </summary>
    /// <returns>The Hat prefab</returns>
    static public GameObject GetNextUnlockableHatPrefab()
    {
        return GetPrefabWithData(GetNextUnlockableHatData());
    }

    static public GameObject GetPrefabWithData(KAHatUnlockData data)
    {
        if (data != null)
        {
            // The hat's name fills the path, so "viking" loads Hats/viking; the as cast yields
            // null when the asset is missing or is not a GameObject.
            return Resources.Load(string.Format(k_ResourcePath, data.name)) as GameObject;
        }

        return null;
    }

    /// <summary>
    /// Get hat data of the next locked Hat based on score
    /// </summary>
    /// <returns>KAHatUnlockData</returns>
    static public KAHatUnlockData GetNextUnlockableHatData()
    {
        foreach (KAHatUnlockData hat in hatUnlockData)
        {
            // Ignores score and returns the first locked hat in list order, so hats unlock one
            // after another.
            if (!hat.IsUnlocked)
            {
                return hat;
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the prefab of the highest Hat under or equal to <param name="score"/> based on score
    /// </summary>
    /// <returns>The Hat prefab</returns>
    /// <param name="score">Score.</param>
    static public GameObject GetHatPrefabWithScore(int score)
    {
        return GetPrefabWithData(GetHatUnlockDataWithScore(score));
    }

    /// <summary>
    /// Gets the prefab of the first Hat above <param name="score"/>
    /// </summary>
    /// <returns>The Hat prefab</returns>
    /// <param name="score">Score.</param>
    static public GameObject GetNextHatPrefabWithScore(int score)
    {
        return GetPrefabWithData(GetNextHatUnlockDataWithScore(score));
    }

    static public KAHatUnlockData GetBestUnlockedForType(CHMatchType type)
    {
        KAHatUnlockData bestHatUnlock = null;

        foreach (var hatUnlockData in hatUnlockData)
        {
            // Later entries overwrite earlier ones, so the last unlocked hat of the type wins; for
            // Green, pharrel replaces viking once both are unlocked.
            if (hatUnlockData.type == type && hatUnlockData.IsUnlocked)
            {
                bestHatUnlock = hatUnlockData;
            }
        }

        return bestHatUnlock;
    }

    static KAHatUnlockData GetHatUnlockDataWithScore(int score)
    {
        KAHatUnlockData prevHatUnlockData = null;
        foreach (KAHatUnlockData hatUnlockData in hatUnlockData)
        {
            // With score 250 this keeps viking, fez and feather_headband, then breaks at crown
            // (500) and returns feather_headband; a score below 30 returns null.
            if (hatUnlockData.score <= score)
            {
                prevHatUnlockData = hatUnlockData;
            }
            else
            {
                break;
            }
        }
        return prevHatUnlockData;
    }

    static KAHatUnlockData GetNextHatUnlockDataWithScore(int score)
    {
        KAHatUnlockData nextHatUnlockData = null;
        foreach (KAHatUnlockData hatUnlockData in hatUnlockData)
        {
            // The test is strictly greater, so score 100 returns feather_headband (200), not fez;
            // a score of 800 or more returns null.
            if (hatUnlockData.score > score)
            {
                nextHatUnlockData = hatUnlockData;
                break;
            }
        }
        return nextHatUnlockData;
    }
}
