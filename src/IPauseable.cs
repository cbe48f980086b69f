/// <summary>
/// Exposes a settable paused flag, which IAutoPauseable builds on.
/// </summary>
public interface IPauseable
{
	bool IsPaused
	{
		get;
		set;
	}
}
