/// <summary>
/// Adds nothing to CHShape and only gives the blue shape its own type.
/// </summary>
public class CHShapeBlue : CHShape
{
}
