// Stand-in for the ad network's SDK (Heyzap): Fetch makes an ad available; Show, with one, tells the listener
// "show" then "hide" and uses it up; without one it tells "failed".
using UnityEngine;

namespace Heyzap
{
	// Each kind of ad keeps its own listener and its own fetched ad.
	public class HZAd<T>
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static AdDisplayListener listener;
		static bool available;
		static HZAd() { Engine.Resetting += () => { available = false; listener = null; }; }

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }
		public static void Fetch() { available = true; }
		public static bool IsAvailable() { return available; }

		public static void Show()
		{
			bool had = available;
			available = false;
			Debug.Log("Ad " + typeof(T).Name + (had ? " shown" : " failed"));
			Tell(had ? "show" : "failed");
			if (had) Tell("hide");
		}
		static void Tell(string state) { if (listener != null) listener(state, "default"); }
	}

	public class HZInterstitialAd : HZAd<HZInterstitialAd> { }
	public class HZIncentivizedAd : HZAd<HZIncentivizedAd> { }
}
