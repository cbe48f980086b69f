/* Stand-in for the Unity engine: Sprite, a rectangle of a texture; it only keeps what it is made
 * of (a blank placeholder from Resources has no texture). */

namespace UnityEngine {

	public class Sprite : Object {
		Texture2D spriteTexture;
		Rect spriteRect;
		Vector2 spritePivot;
		float unitsPerPixel = 1f / 100f;

		Sprite() {
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			Sprite sprite = new Sprite();
			sprite.spriteTexture = texture;
			sprite.spriteRect = rect;
			sprite.spritePivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.unitsPerPixel = 1f / pixelsPerUnit;
			return sprite;
		}

		public Texture2D texture {
			get { return spriteTexture; }
		}

		public Rect rect {
			get { return spriteRect; }
		}

		// The pivot in pixels from the rectangle's bottom-left corner.
		public Vector2 pivot {
			get { return spritePivot; }
		}

		public Bounds bounds {
			get {
				Vector3 size = new Vector3(spriteRect.width * unitsPerPixel, spriteRect.height * unitsPerPixel, 0f);
				Vector3 center = new Vector3((spriteRect.width / 2f - spritePivot.x) * unitsPerPixel, (spriteRect.height / 2f - spritePivot.y) * unitsPerPixel, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
