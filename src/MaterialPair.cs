/*
 * An inspector entry pairing materials (KAMovingCollectable lists them per mask); nothing in the
 * game reads its contents, so it holds none.
 */
[System.Serializable]
public class MaterialPair {
}
