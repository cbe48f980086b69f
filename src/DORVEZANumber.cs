/*
 * Number helpers: display strings with thousands separators, and copying a nullable value into a
 * field only when it has one.
 */
using System.Globalization;

public static class DORVEZANumber {
	/// The number in the given .NET numeric format ("N0" by default: whole, with thousands
	/// separators, e.g. 12,345), in the invariant culture.
	public static string FormattedNumberString(double number, string format = "N0") {
		return number.ToString(format, CultureInfo.InvariantCulture);
	}

	/// Sets target to value when value is not null; otherwise leaves target as it is.
	public static void SetIfNotNull<T>(ref T target, T? value) where T : struct {
		if (value.HasValue) {
			target = value.Value;
		}
	}
}
