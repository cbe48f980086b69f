/// <summary>
/// Takes one call per swipe direction, each carrying the swipe's DORVEZASwipeData.
/// </summary>
public interface IGLTSwipeControllable
{
	void SwipeLeft(DORVEZASwipeData swipeData);

	void SwipeRight(DORVEZASwipeData swipeData);

	void SwipeDown(DORVEZASwipeData swipeData);

	void SwipeUp(DORVEZASwipeData swipeData);
}
