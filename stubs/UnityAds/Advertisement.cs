// Stand-in for Unity Ads (UnityEngine.Advertisements): every placement is ready, and Show plays at once and reports Finished.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions showOptions) {
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
