/*
 * Settings of a brush that smears the pixels of a target image along a stroke, shaped by a mask
 * image: how hard it presses, how far apart its dabs fall and the longest stroke it takes.
 */

public class DORVEZASmearBrush {
	DORVEZAImageData mask;
	DORVEZAImageData target;

	public float pressure;
	public float spacing;
	public float maxStrokeDistance;

	public DORVEZASmearBrush(DORVEZAImageData mask, DORVEZAImageData target) {
		this.mask = mask;
		this.target = target;
	}
}
