// Stand-in for Unity Ads, legacy API (Advertisement, ShowOptions, ShowResult): no ad network here, so no ad is ever ready and Show reports Failed; no reward is paid. TestVideo (null by default) lets a test supply a video: while set, IsReady answers true and Show reports the result it returns.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static Func<ShowResult> TestVideo;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return isInitialized && TestVideo != null;
		}

		public static void Show(ShowOptions options)
		{
			var result = IsReady() ? TestVideo() : ShowResult.Failed;
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}
	}
}
