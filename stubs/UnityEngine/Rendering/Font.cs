/* Stand-in for the Unity engine: Font, a named asset with nothing behind it (no glyphs are
 * rasterised). */

namespace UnityEngine {

	public class Font : Object {
		public Font() {
		}
	}
}
