// Stands in for Unity Ads (UnityEngine.Advertisements): no ad network; showing an ad logs it and reports a result.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Set by the host or a test: the result that shown ads report.
		public static ShowResult showResult = ShowResult.Finished;

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ad shown: " + placementId + " (" + showResult + ")");
			if (options != null && options.resultCallback != null)
				options.resultCallback(showResult);
		}
	}
}
