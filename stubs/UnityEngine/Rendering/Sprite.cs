/* Stand-in for the Unity engine: Sprite, an image asset. The game's art is not here: a sprite is a
 * blank placeholder from Resources with nothing behind it. */

namespace UnityEngine {

	public class Sprite : Object {
		Sprite() {
		}
	}
}
