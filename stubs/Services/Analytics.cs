// Stand-in for Unity Analytics (namespace UnityEngine.Analytics): custom events are accepted, and go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string eventName, IDictionary<string, object> data)
		{
			return AnalyticsResult.Ok;
		}
	}
}
