// Stand-in for the ad network's SDK (Heyzap): Fetch makes an ad available; Show, with one, tells the listener
// "show" then "hide" and uses it up; without one it tells "failed".
using System;
using UnityEngine;

namespace Heyzap
{
	class Ad
	{
		readonly string kind;
		public Action<string, string> listener;
		public bool available;
		public Ad(string kind) { this.kind = kind; }

		public void Show()
		{
			bool had = available;
			available = false;
			Debug.Log("Ad " + kind + (had ? " shown" : " failed"));
			Tell(had ? "show" : "failed");
			if (had) Tell("hide");
		}
		void Tell(string state) { if (listener != null) listener(state, "default"); }
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static readonly Ad ad = new Ad("interstitial");
		static HZInterstitialAd() { Engine.Resetting += () => { ad.available = false; ad.listener = null; }; }
		public static void SetDisplayListener(AdDisplayListener listener) { ad.listener = (s, t) => listener(s, t); }
		public static void Fetch() { ad.available = true; }
		public static bool IsAvailable() { return ad.available; }
		public static void Show() { ad.Show(); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static readonly Ad ad = new Ad("incentivized");
		static HZIncentivizedAd() { Engine.Resetting += () => { ad.available = false; ad.listener = null; }; }
		public static void SetDisplayListener(AdDisplayListener listener) { ad.listener = (s, t) => listener(s, t); }
		public static void Fetch() { ad.available = true; }
		public static bool IsAvailable() { return ad.available; }
		public static void Show() { ad.Show(); }
	}
}
