// Stand-in for Unity Ads (an ad service; plain stand-in): an ad is always ready and ends with the result set here.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady() { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ad shown (placement \"" + placementId + "\"): " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
