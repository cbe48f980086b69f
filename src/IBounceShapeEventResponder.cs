/// <summary>
/// Receives bounce, missed bounce and game-over bounce events, and a shape change with its
/// CHMatchType.
/// </summary>
public interface IBounceShapeEventResponder
{
	void OnBounce();

	void OnBounceMissed();

	void OnGameOverBounce();

	void OnShapeUpdated( CHMatchType type );
}
