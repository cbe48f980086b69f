/// <summary>
/// Takes a tap callback carrying DORVEZATapData, including its tap count.
/// </summary>
public interface IGLTTapControllable
{
	void OnTap(DORVEZATapData tapData);
}
