/*
 * Analytics names for watched ads: the event logged when one is watched and the segmentation keys of
 * the ads watched today and in total.
 */
namespace DORVEZA.Advertisement
{
	public static class Keys
	{
		public static readonly string AdWatched = "ad_watched";
		public static readonly string AdsWatchedToday = "ads_watched_today";
		public static readonly string AdsWatchedTotal = "ads_watched_total";
	}
}
