/*
 * Describes one unlockable hat: its score threshold, the match type it belongs to, an achievement
 * id and an optional placement offset. Its unlocked state is kept in persistent storage under a
 * key built from the hat's name, not in the object itself.
 */
using UnityEngine;

[System.Serializable]
public class KAHatUnlockData
{
    #region SERIALIZED DATA

    public string name = "hatname";
    #endregion

    #region PRIVATES & PROPERTIES
    public Vector3 Position { get; private set; }
    public Quaternion Rotation { get; private set; }

    /// <summary>
    /// Gets or sets whether the unlockable has been Unlocked
    /// </summary>
    public bool IsUnlocked
    {
        get { return DORVEZABasicData.GetBool(UnlockKey, false); }
        // Saves right after every set, so an unlock persists even if the app stops soon after.
        set { DORVEZABasicData.SetBool(UnlockKey, value); DORVEZABasicData.Save(); }
    }

    static readonly string k_UnlockPrefix = "__lorritra_hatunlocked_{0}";

    /// <summary>
    /// The hat's name fills the {0} placeholder of the prefix, so two hats with the same name share
    /// one unlock state.
    /// </summary>
    string UnlockKey { get { return string.Format(k_UnlockPrefix, name); } }
    public int score;
    public CHMatchType type;

    public string m_GooglePlayAchievementID;

    #endregion

    public KAHatUnlockData(int score, string name, CHMatchType type,
                        string googlePlayAchievementID,
                        Vector3 position = default(Vector3),
                        Vector3 rotation = default(Vector3))
    {
        this.score = score;
        this.name = name;
        this.type = type;
        this.m_GooglePlayAchievementID = googlePlayAchievementID;
        Position = position;
        // The rotation argument holds Euler angles in degrees and is converted to a Quaternion
        // here.
        Rotation = Quaternion.Euler(rotation);
    }


    /// <summary>
    /// Loads the prefab object for this data
    /// </summary>
    /// <returns>The prefab object</returns>
    public GameObject GetPrefab()
    {
        return KAHatUnlockManager.GetPrefabWithData(this);
    }
}
