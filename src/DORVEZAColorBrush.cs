/*
 * A brush that stamps the colours of a texture into an image. MoveTo places it without painting;
 * Stroke paints from the last place to the new one, stamping every quarter of the brush width.
 */
using UnityEngine;

public class DORVEZAColorBrush {
	internal DORVEZAImageData image;
	int brushWidth;

	int lastX;
	int lastY;
	bool placed;
	bool stroking;

	public DORVEZAColorBrush(Texture2D texture) {
		image = new DORVEZAImageData(texture);
		brushWidth = texture.width;
	}

	/// Paints a line into target from the last place (included when the brush was only moved
	/// there) to (x, y), which becomes the last place. A brush never placed starts at (x, y).
	public void Stroke(ref DORVEZAImageData target, int x, int y) {
		if (!placed) {
			MoveTo(x, y);
		}
		int deltaX = x - lastX;
		int deltaY = y - lastY;
		int step = Mathf.Max(1, brushWidth / 4);
		int steps = Mathf.CeilToInt(Mathf.Max(Mathf.Abs(deltaX), Mathf.Abs(deltaY)) / (float)step);
		if (!stroking || steps == 0) {
			target.Render(this, lastX, lastY);
		}
		for (int i = 1; i <= steps; i++) {
			target.Render(this, lastX + Mathf.RoundToInt(deltaX * i / (float)steps), lastY + Mathf.RoundToInt(deltaY * i / (float)steps));
		}
		lastX = x;
		lastY = y;
		stroking = true;
	}

	/// Places the brush at (x, y) without painting; the next Stroke starts here.
	public void MoveTo(int x, int y) {
		lastX = x;
		lastY = y;
		placed = true;
		stroking = false;
	}
}
