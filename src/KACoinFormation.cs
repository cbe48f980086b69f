/*
 * Records a coin layout in the editor. Save replaces coinPositions with the world positions of
 * every descendant Transform, inactive ones included but not the root. The spawner reads these
 * positions together with difficulty.
 */
using System.Collections.Generic;
using UnityEngine;

public class KACoinFormation : MonoBehaviour
{
    public List<Vector3> coinPositions = new List<Vector3>();
    public int difficulty;

    public void Save()
    {
        UpdateCoinPositions();
        SaveParentIfHaveOne();
    }

    private void SaveParentIfHaveOne()
    {
    }

    private void UpdateCoinPositions()
    {
        var transforms = GetComponentsInChildren<Transform>(true);
        coinPositions.Clear();

        foreach (var t in transforms)
        {
            if (t != transform)
            {
                coinPositions.Add(t.position);
            }
        }
    }

    public override string ToString()
    {
        return string.Format("[KACoinFormation] Difficulty:{0}", difficulty);
    }
}
