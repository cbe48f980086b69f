/*
 * Generic version of the weighted sets: picks an entry by 0–1 progress, with each entry's share of
 * the range proportional to its weight. Setup totals the weights and expands them into a list
 * repeating each entry's index weight times, and the lookups read that list. Out-of-range or
 * missing results return default(T).
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WeightedObjectSet<T>
{
    public List<WeightedObject<T>> typedObjects;
    List<int> normalisedWeightIndices;

    int totalWeight = 1;

    public void Setup()
    {
        totalWeight = 0;

        foreach (WeightedObject<T> WeightedObject in typedObjects)
        {
            totalWeight += WeightedObject.weight;
        }

        normalisedWeightIndices = new List<int>();


        int objectIndex = 0;
        foreach (WeightedObject<T> weightedObject in typedObjects)
        {
            // Repeats the entry's index weight times. For example, weights 1 and 2 give the list
            // 0, 1, 1.
            for (int i = 0, len = weightedObject.weight; i < len; i++)
            {
                normalisedWeightIndices.Add(objectIndex);
            }

            objectIndex++;
        }
    }

    public T GetObjectWithProgress(float progress01)
    {
        return GetObjectWithIndex(GetIndexWithProgress(progress01));
    }

    public int GetIndexWithProgress(float progress01)
    {
        return ProgressToIndex(progress01);
    }

    public T GetObjectWithIndex(int index)
    {
        if (index >= 0 && index < typedObjects.Count)
        {
            return typedObjects[index].typedObject;
        }

        return default(T);
    }


    int ProgressToIndex(float progress01)
    {
        // Progress is scaled by the total weight and capped at the last slot. With the list 0, 1,
        // 1, progress 0.5 gives floor(1.5) = 1, which is entry 1. A total weight of 0 gives -1,
        // which becomes default(T) in GetObjectWithProgress.
        int weightedIndex = Mathf.Min(Mathf.FloorToInt(Mathf.Clamp01(progress01) * totalWeight), totalWeight - 1);

        if (weightedIndex >= 0 && weightedIndex < normalisedWeightIndices.Count)
        {
            int objectIndex = Mathf.Clamp(normalisedWeightIndices[weightedIndex], 0, typedObjects.Count - 1);

            return objectIndex;
        }

        return -1;
    }
}
