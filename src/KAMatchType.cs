/*
 * Marks a shape prefab with its match type, so that the share image picks the prefab of the
 * winning shape. The same tag as KAShapeTag, under the name the share image scene uses.
 */
public class KAMatchType : KAShapeTag {
}
