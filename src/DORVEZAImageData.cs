/*
 * An image held as a plain colour array, bottom row first like a Texture2D (index = y * width + x).
 * Pixels are read and written by cell or by index, a region can be copied out, circles filled,
 * colour brushes stamped in with their alpha, and the whole image painted into a texture.
 */
using UnityEngine;

public class DORVEZAImageData {
	int width;
	int height;
	Color[] pixels;

	public DORVEZAImageData(int width, int height) {
		this.width = width;
		this.height = height;
		pixels = new Color[width * height];
	}

	/// A copy of the texture's pixels at its size.
	public DORVEZAImageData(Texture2D texture) : this(texture.width, texture.height) {
		texture.GetPixels().CopyTo(pixels, 0);
	}

	/// Cells outside the image read as the nearest edge cell.
	public Color GetPixel(int x, int y) {
		return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
	}

	public Color GetPixel(int index) {
		return pixels[index];
	}

	/// Cells outside the image are left alone.
	public void SetPixel(int x, int y, Color color) {
		if (x >= 0 && y >= 0 && x < width && y < height) {
			pixels[y * width + x] = color;
		}
	}

	public void SetPixel(int index, Color color) {
		pixels[index] = color;
	}

	/// A new image holding a copy of the region whose bottom-left cell is (x, y).
	public DORVEZAImageData GetImageData(int x, int y, int regionWidth, int regionHeight) {
		DORVEZAImageData region = new DORVEZAImageData(regionWidth, regionHeight);
		for (int j = 0; j < regionHeight; j++) {
			for (int i = 0; i < regionWidth; i++) {
				region.pixels[j * regionWidth + i] = GetPixel(x + i, y + j);
			}
		}
		return region;
	}

	/// Writes the pixels into the texture, which must be this size, and applies it.
	public void Paint(Texture2D texture, bool includeMipMaps) {
		texture.SetPixels(pixels);
		texture.Apply(includeMipMaps);
	}

	/// Sets every cell within radius of (x, y) to the colour.
	public void FillCircle(int x, int y, int radius, Color color) {
		for (int j = -radius; j <= radius; j++) {
			for (int i = -radius; i <= radius; i++) {
				if (i * i + j * j <= radius * radius) {
					SetPixel(x + i, y + j, color);
				}
			}
		}
	}

	public void Render(DORVEZAColorBrush brush, DORVEZAPoint point) {
		Render(brush, point.x, point.y);
	}

	/// Stamps the brush image centred on (x, y): each brush pixel is laid over the cell below it by
	/// its alpha, so transparent brush pixels leave the image unchanged. No brush (an empty brush
	/// set's) stamps nothing.
	public void Render(DORVEZAColorBrush brush, int x, int y) {
		if (brush == null) {
			return;
		}
		DORVEZAImageData stamp = brush.image;
		int left = x - stamp.width / 2;
		int bottom = y - stamp.height / 2;
		for (int j = 0; j < stamp.height; j++) {
			int cellY = bottom + j;
			if (cellY < 0 || cellY >= height) {
				continue;
			}
			for (int i = 0; i < stamp.width; i++) {
				int cellX = left + i;
				if (cellX < 0 || cellX >= width) {
					continue;
				}
				Color source = stamp.pixels[j * stamp.width + i];
				if (source.a <= 0f) {
					continue;
				}
				int index = cellY * width + cellX;
				Color below = pixels[index];
				Color blended = Color.Lerp(below, source, source.a);
				blended.a = source.a + below.a * (1f - source.a);
				pixels[index] = blended;
			}
		}
	}
}
