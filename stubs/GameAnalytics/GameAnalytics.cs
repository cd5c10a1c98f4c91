// Stand-in for the GameAnalytics Unity SDK (not the vendor's code).
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType { Source, Sink }
	public enum GAProgressionStatus { Complete, Fail }

	public static class GameAnalytics
	{
		public static List<string> Events = new List<string>();

		/// <summary>
		/// Events are only recorded and logged here; nothing is sent to the GameAnalytics service.
		/// </summary>
		static void Add(string e) { Events.Add(e); Debug.Log("GameAnalytics: " + e); }

		public static void NewDesignEvent(string eventName) { Add(eventName); }
		public static void NewDesignEvent(string eventName, float eventValue) { Add(eventName + " = " + eventValue); }
		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) { Add(string.Join(":", flowType, currency, amount, itemType, itemId)); }
		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score) { Add(string.Join(":", progressionStatus, progression01, progression02, progression03) + " = " + score); }
	}
}
