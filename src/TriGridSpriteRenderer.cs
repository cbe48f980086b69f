/*
 * The tri-grid under the name TriGridTester and KATriGridSpriteRendererController use; it is a
 * TriGrid in every respect, LogDataAtPosition included.
 */

public class TriGridSpriteRenderer : TriGrid {
}
