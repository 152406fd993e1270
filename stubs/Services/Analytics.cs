// Stand-in for Unity Analytics (namespace UnityEngine.Analytics): custom events are kept, in the
// order sent, in Analytics.Sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized }

	public static class Analytics
	{
		public static List<KeyValuePair<string, IDictionary<string, object>>> Sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string eventName, IDictionary<string, object> data)
		{
			Sent.Add(new KeyValuePair<string, IDictionary<string, object>>(eventName, data));
			return AnalyticsResult.Ok;
		}
	}
}
