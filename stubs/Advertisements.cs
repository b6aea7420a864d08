// Stand-in for the ad service's rewarded-video API (namespace UnityEngine.Advertisements). This is
// a stand-in: no video plays. It is ready while the internet is reachable, and Show reports
// Finished to the callback at once (Failed when not ready).
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
