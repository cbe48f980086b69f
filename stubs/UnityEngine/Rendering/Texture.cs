/* Stand-in for the Unity engine: textures. Texture2D and RenderTexture hold a real pixel array
 * (bottom row first, as in Unity); nothing is uploaded or drawn. ReadPixels copies from
 * RenderTexture.active. */
using System;

namespace UnityEngine {

	public enum TextureFormat {
		RGBA32,
		ARGB32
	}

	public enum TextureWrapMode {
		Repeat,
		Clamp
	}

	public class Texture : Object {
		internal int pixelWidth;
		internal int pixelHeight;
		internal Color[] pixels = new Color[0];

		public virtual int width {
			get { return pixelWidth; }
			set { throw new NotSupportedException("Only a render texture can change its width."); }
		}

		public virtual int height {
			get { return pixelHeight; }
			set { throw new NotSupportedException("Only a render texture can change its height."); }
		}

		public TextureWrapMode wrapMode { get; set; }

		internal void Allocate(int w, int h) {
			pixelWidth = Math.Max(0, w);
			pixelHeight = Math.Max(0, h);
			pixels = new Color[pixelWidth * pixelHeight];
		}

		internal override void CopyFrom(Object original) {
			pixels = (Color[])((Texture)original).pixels.Clone();
		}

		// Copies a block of pixels from one texture to another, clipped to both.
		internal static void CopyBlock(Texture from, int fromX, int fromY, int w, int h, Texture to, int toX, int toY) {
			for (int y = 0; y < h; y++) {
				int sy = fromY + y, dy = toY + y;
				if (sy < 0 || sy >= from.pixelHeight || dy < 0 || dy >= to.pixelHeight) {
					continue;
				}
				for (int x = 0; x < w; x++) {
					int sx = fromX + x, dx = toX + x;
					if (sx < 0 || sx >= from.pixelWidth || dx < 0 || dx >= to.pixelWidth) {
						continue;
					}
					to.pixels[dy * to.pixelWidth + dx] = from.pixels[sy * from.pixelWidth + sx];
				}
			}
		}
	}

	public class Texture2D : Texture {
		// A blank placeholder (Resources): one transparent pixel.
		Texture2D() : this(1, 1) {
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) {
		}

		/// <summary>
		/// The format, mipmap and linear arguments are ignored: pixels are always held as one level
		/// of Color values, unlike Unity, which stores them in the given format and keeps mipmaps
		/// when asked.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) {
			Allocate(width, height);
		}

		int Wrap(int v, int size) {
			if (wrapMode == TextureWrapMode.Clamp) {
				return Math.Min(Math.Max(v, 0), size - 1);
			}
			int m = v % size;
			return m < 0 ? m + size : m;
		}

		public Color GetPixel(int x, int y) {
			if (pixelWidth == 0 || pixelHeight == 0) {
				return Color.clear;
			}
			return pixels[Wrap(y, pixelHeight) * pixelWidth + Wrap(x, pixelWidth)];
		}

		public Color[] GetPixels() {
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors) {
			if (colors.Length < pixels.Length) {
				throw new ArgumentException("SetPixels got " + colors.Length + " colours for " + pixels.Length + " pixels.");
			}
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void Apply(bool updateMipmaps) {
			Apply(updateMipmaps, false);
		}

		// Nothing is uploaded: the pixel array is the texture.
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) {
		}

		// Copies from RenderTexture.active (the screen, when none is active, has no pixels here).
		public void ReadPixels(Rect source, int destX, int destY) {
			RenderTexture active = RenderTexture.active;
			if (active == null) {
				return;
			}
			CopyBlock(active, (int)source.x, (int)source.y, (int)source.width, (int)source.height, this, destX, destY);
		}
	}

	public class RenderTexture : Texture {
		static RenderTexture activeTexture;

		static RenderTexture() {
			Engine.Resetting += () => activeTexture = null;
		}

		RenderTexture() : this(256, 256, 24) {
		}

		public RenderTexture(int width, int height, int depth) {
			Allocate(width, height);
		}

		public static RenderTexture active {
			get { return activeTexture; }
			set { activeTexture = value; }
		}

		public override int width {
			get { return pixelWidth; }
			// Any new width reallocates the pixel array blank and keeps no contents, where Unity
			// refuses to resize a render texture once it has been created.
			set { Allocate(value, pixelHeight); }
		}

		public override int height {
			get { return pixelHeight; }
			set { Allocate(pixelWidth, value); }
		}
	}
}
