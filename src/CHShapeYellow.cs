/// <summary>
/// Adds nothing to CHShape and only gives the yellow shape its own type.
/// </summary>
public class CHShapeYellow : CHShape
{
}
