/* Stand-in for the Unity engine: UnityEngine.Rect, a 2D rectangle given by position and size. */
using System;

namespace UnityEngine {
	[Serializable]
	public struct Rect {
		float xStart;
		float yStart;
		float xSpan;
		float ySpan;

		public Rect(float x, float y, float width, float height) {
			xStart = x;
			yStart = y;
			xSpan = width;
			ySpan = height;
		}

		public float x { get { return xStart; } set { xStart = value; } }
		public float y { get { return yStart; } set { yStart = value; } }
		public float width { get { return xSpan; } set { xSpan = value; } }
		public float height { get { return ySpan; } set { ySpan = value; } }

		/* Setting a min or max edge moves that edge only, keeping the opposite edge in place. */
		public float xMin {
			get { return xStart; }
			set { float oldMax = xMax; xStart = value; xSpan = oldMax - xStart; }
		}
		public float yMin {
			get { return yStart; }
			set { float oldMax = yMax; yStart = value; ySpan = oldMax - yStart; }
		}
		public float xMax {
			get { return xSpan + xStart; }
			set { xSpan = value - xStart; }
		}
		public float yMax {
			get { return ySpan + yStart; }
			set { ySpan = value - yStart; }
		}

		public static bool operator ==(Rect lhs, Rect rhs) {
			return lhs.xStart == rhs.xStart && lhs.yStart == rhs.yStart && lhs.xSpan == rhs.xSpan && lhs.ySpan == rhs.ySpan;
		}
		public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }
	}
}
