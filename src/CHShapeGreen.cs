/// <summary>
/// Adds nothing to CHShape and only gives the green shape its own type.
/// </summary>
public class CHShapeGreen : CHShape
{
}
