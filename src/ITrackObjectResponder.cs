/// <summary>
/// Receives a call when a track object becomes active or inactive.
/// </summary>
public interface ITrackObjectResponder
{
	void OnTrackObjectActive();
	void OnTrackObjectInactive();
}
