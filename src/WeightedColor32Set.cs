/*
 * Picks a Color32 from a 0–1 progress value, with each color claiming a share of the range in
 * proportion to its weight. Setup must run first: it totals the weights and builds a lookup list
 * that repeats each color's index weight times. GetIndexWithProgress scales progress into that
 * list, and GetColorWithIndex returns clear for any index outside the list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WeightedColor32Set
{
    public List<WeightedColor32> colors;
    List<int> normalisedWeightIndices;
    
    int totalWeight = 1;
    
    public void Setup()
    {
        totalWeight = 0;
        
        foreach (WeightedColor32 weightedColor in colors)
        {
            totalWeight += weightedColor.weight;
        }
        
        normalisedWeightIndices = new List<int>();
        
        
        int colorIndex = 0;
        foreach (WeightedColor32 weightedColor in colors)
        {
            for (int i = 0, len = weightedColor.weight; i < len; i++)
            {
                normalisedWeightIndices.Add(colorIndex);
            }
            
            colorIndex++;
        }
    }
    
    public Color32 GetColorWithProgress(float progress01)
    {
        return GetColorWithIndex(GetIndexWithProgress(progress01));
    }
    
    public int GetIndexWithProgress(float progress01)
    {
        return ProgressToIndex(progress01);
    }
    
    public Color32 GetColorWithIndex(int index)
    {
        if (index >= 0 && index < colors.Count)
        {
            return colors[index].color;
        }
        
        return Color.clear;
    }
    
    
    int ProgressToIndex(float progress01)
    {
        // Progress is clamped to 0–1 and capped at the last slot. For example, weights 1 and 3
        // give a total of 4, so progress 0.3 gives floor(1.2) = 1, which is color 1, and progress
        // 1.0 gives 4, capped to 3. A total weight of 0 gives -1, so the lookup returns -1.
        int weightedIndex = Mathf.Min(Mathf.FloorToInt(Mathf.Clamp01(progress01) * totalWeight), totalWeight - 1);
        
        if (weightedIndex >= 0 && weightedIndex < normalisedWeightIndices.Count)
        {
            // Entries in the list are indices within colors, so this clamp keeps them in range.
            int colorIndex = Mathf.Clamp(normalisedWeightIndices[weightedIndex], 0, colors.Count - 1);
            
            return colorIndex;
        }
        
        return -1;
    }
}
