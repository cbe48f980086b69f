using UnityEngine;
using DORVEZA.Notify;
using DORVEZA.Extensions.Dictionary_;

namespace DORVEZA.Analytics
{
	public static class Manager
	{
		public static bool LogEvents = true;


		public static void Init()
		{
			GameSession.Initialise();
			Notify.Manager.OnNotificationOpen += OnNotificationOpen;
		}


		private static void OnNotificationOpen (DORVEZA.Notify.Notification notification)
		{
			LogNotification(notification);
		}


		public static void LogGameSession(GameSession gameSession, params ISegmentable[] segmentationData)
		{
			Event gameSessionEvent = new Event("GameSession");

			gameSessionEvent.AddSegmentationData (gameSession);
			LogEvent(gameSessionEvent, segmentationData);
		}

		/// <summary>
		/// Logs the event.
		/// </summary>
		/// <param name="Name">Name.</param>
		/// <param name="segmentationData">Segmentation data.</param>
		public static void LogEvent(string Name, params ISegmentable[] segmentationData)
		{
			Event evnt = new Event(Name);
			evnt.AddSegmentationData(segmentationData);
			LogEvent(evnt);
		}


		/// <summary>
		/// Logs the event.
		/// </summary>
		/// <param name="Name">Name.</param>
		/// <param name="Sum">Sum.</param> 
		/// <param name="Count">Count.</param>
		public static void LogEvent(string Name, float Sum, long Count)
		{
			LogEvent(new Event(Name, Sum, Count));
		}

		/// <summary>
		/// Logs the event.
		/// </summary>
		/// <param name="evnt">Evnt.</param>
		/// <param name="segmentationData">Segmentation data.</param>
		public static void LogEvent(Event evnt, params ISegmentable[] segmentationData)
		{
			AddEventMetadata(evnt);
			if (segmentationData != null)
			{
				foreach (ISegmentable Segmentation in segmentationData)
				{
					evnt.AddSegmentationData(Segmentation);
				}
			}

			if(LogEvents)
			{
				LogEventToCountly(evnt);
			}
		}

		/// <summary>
		/// Logs the IAP event.
		/// </summary>
		/// <param name="price">Event price.</param>
		/// <param name="ContentID">Content ID. e.g. 'Diamonds'.</param>
		/// <param name="ContentType">Content type. What Apple calls: "consumeable, purchase..." etc.</param>
		/// <param name="Currency">Currency.</param>
		public static void LogIAP(float price, string ContentID, string ContentType, string Currency, params ISegmentable[] segmentationData)
		{
			Event evnt = new Event(Keys.IAP.Event, price);
			evnt.AddSegmentationDataInline( Keys.IAP.Price, price.ToString("n2"), Keys.IAP.ContentID, ContentID, Keys.IAP.ContentType, ContentType, Keys.IAP.Currency, Currency );
			evnt.AddSegmentationData(segmentationData);
			LogEvent(evnt);
		}
		/// <summary>
		/// Logs the notification.
		/// </summary>
		/// <param name="notification">Notification.</param>
		public static void LogNotification(DORVEZA.Notify.Notification notification)
		{
			Debug.Log( "LogNotification: " + notification );

			LogEvent(new Event("Notification"), notification);
		}

		/// <summary>
		/// Logs the event to countly.
		/// </summary>
		/// <param name="evnt">Evnt.</param>
		private static void LogEventToCountly(Event evnt)
		{
			Countly.Event CountlyEvent = new Countly.Event();
			CountlyEvent.Key = evnt.Name;
			CountlyEvent.Count = evnt.Count;
			CountlyEvent.Segmentation = evnt.Segmentation.ToStringDictionary();
			if (evnt.UsesSum)
				CountlyEvent.Sum = evnt.Sum;
			CountlyManager.Emit(CountlyEvent);
		}
		
		/// <summary>
		/// Logs the event to facebook.
		/// </summary>
		/// <param name="evnt">Evnt.</param>
		private static void LogEventToFacebook(Event evnt)
		{
			float? fValueToSum = null;

			if (evnt.UsesSum)
				fValueToSum = evnt.Sum;
		}
		
		/// <summary>
		/// Adds the event metadata.
		/// </summary>
		/// <param name="evnt">Evnt.</param>
		private static void AddEventMetadata(Event evnt)
		{
		}
}
}
