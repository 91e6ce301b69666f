// Stand-in for the rewarded ads service (UnityEngine.Advertisements). No ad is shown: the
// placement is logged and the callback gets Finished, or the result that a test set.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		/// <summary>What the next ads end with; only a test sets another.</summary>
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady(string placementId) {
			return true;
		}

		public static void Show(string placementId, ShowOptions options) {
			Debug.Log("Ad shown: " + placementId + ", " + result);
			options.resultCallback?.Invoke(result);
		}
	}
}
