// Stand-in for the rewarded-video ad networks (Unity Ads, Tapjoy, AdColony, Chartboost), one
// service in namespace UnityEngine.Advertisements: a video is always ready, and showing it
// reports it watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId)
		{
			isInitialized = true;
		}

		public static bool IsReady(string zone)
		{
			return isInitialized;
		}

		public static void Show(string zone, Action<ShowResult> callback)
		{
			if (callback != null) callback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
