// Stand-in for the AggregationAds video-ad SDK (AggregationAdsSDK): no ad is ever available unless a test makes one; Show reports to the listener on the next frame.
using System;
using System.Collections;
using UnityEngine;

namespace AggregationAdsSDK
{
	public static class AggregationVideoAd
	{
		const string Error = "PlayVideoAdError", Reward = "AggregationVideoAdCanSendReward";
		static bool testAvailable;
		static Action<string, string> listener;
		static Reporter reporter;

		public static void InitSDK(string appId) { }

		public static bool IsAvailable(string adId) { return testAvailable; }

		public static void SetVideoAdListener(Action<string, string> videoAdListener) { listener = videoAdListener; }

		// Host-only: lets a test offer a watchable ad; nothing else ever makes one available.
		public static void TestSetAvailable(bool available) { testAvailable = available; }

		public static void Show(string adId)
		{
			if (reporter == null)
			{
				var go = new GameObject("AggregationVideoAd");
				UnityEngine.Object.DontDestroyOnLoad(go);
				reporter = go.AddComponent<Reporter>();
			}
			reporter.StartCoroutine(Report(testAvailable ? Reward : Error, adId));
		}

		static IEnumerator Report(string message, string adId)
		{
			yield return null;
			if (listener != null) listener(message, adId);
		}

		class Reporter : MonoBehaviour { }
	}
}
