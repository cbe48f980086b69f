/// <summary>
/// Extends IPauseable with a settable flag and calls that turn automatic pausing on or off.
/// </summary>
public interface IAutoPauseable : IPauseable
{
	bool IsAutoPauseEnabled
	{
		get;
		set;
	}

	void EnableAutoPause();

	void DisableAutoPause();
}
