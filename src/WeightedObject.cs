/*
 * Generic serializable value paired with an integer weight, created empty or from both.
 */
using UnityEngine;

[System.Serializable]
public class WeightedObject<T> {
    public T typedObject;
    public int weight;

    public WeightedObject() { }

    public WeightedObject(T val, int weight) {
        typedObject = val;
        this.weight = weight;
    }

}
