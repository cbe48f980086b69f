/// <summary>
/// Exposes a data key and receives a call when that data changes.
/// </summary>
public interface IGLTDataResponder
{
	string DataKey
	{
		get;
	}

	void OnDataChanged();
}
