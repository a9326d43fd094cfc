// Stand-in for the Heyzap ads SDK (namespace Heyzap): no ad network. Fetch makes an ad of that
// kind available; Show of an available ad reports "show" then "hide" to the display listener
// (an unavailable one reports "failed"). Everything is printed with "[Ads]".
using System;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public delegate void NetworkCallbackListener(string network, string callback);

		public static void Start(string publisherID, int options)
		{
			Engine.Log("[Ads] Start " + publisherID);
		}

		/// <summary>Kept but never called: there are no ad networks behind this stand-in.</summary>
		public static void SetNetworkCallbackListener(NetworkCallbackListener listener)
		{
			AdState.NetworkListener = listener;
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		public static void Fetch() { AdState.Interstitial.Fetch(); }
		public static bool IsAvailable() { return AdState.Interstitial.Available; }
		public static void Show() { AdState.Interstitial.Show(); }

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			AdState.Interstitial.Listener = listener != null ? new Action<string, string>(listener) : null;
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		public static void Fetch() { AdState.Incentivized.Fetch(); }
		public static bool IsAvailable() { return AdState.Incentivized.Available; }
		public static void Show() { AdState.Incentivized.Show(); }

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			AdState.Incentivized.Listener = listener != null ? new Action<string, string>(listener) : null;
		}
	}

	public static class HZVideoAd
	{
		public static void Fetch() { AdState.Video.Fetch(); }
		public static bool IsAvailable() { return AdState.Video.Available; }
		public static void Show() { AdState.Video.Show(); }
	}

	/// <summary>The state of one kind of ad, and the shared state cleared on Engine.Resetting.</summary>
	class AdState
	{
		public static readonly AdState Interstitial = new AdState("interstitial");
		public static readonly AdState Incentivized = new AdState("incentivized");
		public static readonly AdState Video = new AdState("video");
		public static HeyzapAds.NetworkCallbackListener NetworkListener;

		const string Tag = "default";

		readonly string kind;
		public bool Available;
		public Action<string, string> Listener;

		static AdState()
		{
			Engine.Resetting += () =>
			{
				foreach (AdState state in new[] { Interstitial, Incentivized, Video })
				{
					state.Available = false;
					state.Listener = null;
				}
				NetworkListener = null;
			};
		}

		AdState(string kind)
		{
			this.kind = kind;
		}

		public void Fetch()
		{
			Available = true;
			Engine.Log("[Ads] Fetch " + kind + ": available");
			Report("available");
		}

		public void Show()
		{
			if (!Available)
			{
				Engine.Log("[Ads] Show " + kind + ": none fetched");
				Report("failed");
				return;
			}
			Engine.Log("[Ads] Show " + kind);
			Report("show");
			Report("hide");
		}

		void Report(string state)
		{
			if (Listener != null)
				Listener(state, Tag);
		}
	}
}
