/// <summary>
/// Receives screen loading progress as a float, then a completion call.
/// </summary>
public interface IGLTScreenLoaderProgressResponder
{
	void OnScreenLoaded(float progress);

	void OnScreenLoadComplete();
}
