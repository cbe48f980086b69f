/// <summary>
/// Exposes the bundle version as a single read-only static string.
/// </summary>
public static class CurrentBundleVersion
{
    public static readonly string version = "1.9.96";
}
