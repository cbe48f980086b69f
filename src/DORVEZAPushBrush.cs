/*
 * A brush of a given width and height that pushes the pixels of a target image.
 */

public class DORVEZAPushBrush {
	int width;
	int height;
	DORVEZAImageData target;

	public DORVEZAPushBrush(int width, int height, DORVEZAImageData target) {
		this.width = width;
		this.height = height;
		this.target = target;
	}
}
