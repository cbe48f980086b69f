/*
 * Wraps Unity Ads for rewarded videos: initialises the service, tells whether an ad is ready and shows
 * one, answering OnSuccess when it was watched to the end and OnFailure otherwise. Watched ads are
 * counted in saved data, in total and for the current day, and at most MaxAdsPerDay can be watched a day.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace DORVEZA.Advertisement
{
	public static class Manager
	{
		const int MaxAdsPerDay = 5;

		static readonly string DataKey_TotalAdsWatched = "dorveza_advertisement_total_ads_watched";
		static readonly string DataKey_AdsWatchedToday = "dorveza_advertisement_ads_watched_today";
		static readonly string DataKey_AdsWatchedDay = "dorveza_advertisement_ads_watched_day";

		static bool enabled;

		/// <param name="testMode">Test ads only.</param>
		/// <param name="adsEnabled">When false no ad is ever ready.</param>
		public static void Init(string gameId, bool testMode, bool adsEnabled)
		{
			enabled = adsEnabled;
			UnityEngine.Advertisements.Advertisement.Initialize(gameId, testMode);
		}

		public static bool IsReady
		{
			get { return enabled && UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady(); }
		}

		public static bool CanWatchAds
		{
			get { return TotalAdsWatchedToday < MaxAdsPerDay; }
		}

		public static int TotalAdsWatched
		{
			get { return DORVEZABasicData.GetInt(DataKey_TotalAdsWatched, 0); }
		}

		public static int TotalAdsWatchedToday
		{
			get
			{
				if (DORVEZABasicData.GetString(DataKey_AdsWatchedDay, string.Empty) != Today)
				{
					return 0;
				}
				return DORVEZABasicData.GetInt(DataKey_AdsWatchedToday, 0);
			}
		}

		static string Today
		{
			get { return DateTime.Today.ToString("yyyy-MM-dd"); }
		}

		public static void ShowAd(Action<ShowResult> OnSuccess, Action<ShowResult> OnFailure, string zoneId = null)
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = result => {
				if (result == ShowResult.Finished)
				{
					CountAdWatched();
					if (OnSuccess != null)
					{
						OnSuccess(result);
					}
				}
				else
				{
					Debug.Log("Advertisement: ad not watched (" + result + ")");
					if (OnFailure != null)
					{
						OnFailure(result);
					}
				}
			};
			UnityEngine.Advertisements.Advertisement.Show(zoneId, options);
		}

		static void CountAdWatched()
		{
			int watchedToday = TotalAdsWatchedToday + 1;
			DORVEZABasicData.SetString(DataKey_AdsWatchedDay, Today);
			DORVEZABasicData.SetInt(DataKey_AdsWatchedToday, watchedToday);
			DORVEZABasicData.SetInt(DataKey_TotalAdsWatched, TotalAdsWatched + 1);
			DORVEZABasicData.Save();
		}
	}
}
