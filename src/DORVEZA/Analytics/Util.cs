/*
 * Analytics helpers: a count turned into the label of the range it falls in, so segmentation
 * groups nearby values together.
 */
namespace DORVEZA.Analytics
{
	public static class Util
	{
		/// The range of groupSize values that holds value, as "first-last": with groupSize 5, 7 gives
		/// "5-9" and 0 gives "0-4". With a maximum above 0, values from maximum up all give
		/// "maximum+" (with groupSize 5 and maximum 10, 12 gives "10+").
		public static string GroupAsRange(int value, int groupSize, int maximum = 0)
		{
			if (maximum > 0 && value >= maximum)
			{
				return maximum + "+";
			}
			int first = value / groupSize * groupSize;
			return first + "-" + (first + groupSize - 1);
		}
	}
}
