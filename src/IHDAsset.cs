/// <summary>
/// Exposes a settable flag saying whether an HD asset exists, and its path.
/// </summary>
public interface IHDAsset
{
	bool HDExists { get; set; }

	string HDAssetPath { get; set; }
}
