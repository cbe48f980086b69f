/// <summary>
/// Adds nothing to CHShape and only gives the red shape its own type.
/// </summary>
public class CHShapeRed : CHShape
{
}
