/*
 * Weighted Color32 entry whose color reads the base typedObject. The constructor sets both value
 * and weight.
 */
using UnityEngine;

[System.Serializable]
public class WeightedColor32 : WeightedObject<Color32>
{
    public Color32 color
    {
        get { return typedObject; }
    }

    public WeightedColor32(Color32 val, int weight)
    {
        typedObject = val;
        this.weight = weight;
    }
}
