/// <summary>
/// Lists image mask modes: none, alpha, reversed alpha and multiplied alpha.
/// </summary>
public enum DORVEZAImageData_MaskMode
{
	None,
	Alpha,
	Alpha_Reverse,
	Alpha_Multiply
}
