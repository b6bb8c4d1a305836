using UnityEngine;
using Heyzap;

/// <summary>
/// Singleton-style driver for timed interstitial ads, with a countdown t in unscaled seconds that
/// shows an ad once it drops below zero.
/// </summary>
public class GBNHZshow : MonoBehaviour 
{
	private static GBNHZshow _instance;

	public  bool showOnEnable = true;
	public  float loadtime = 1f;
	public  float updatetime = 120f;
	public  float t = 0;
	[HideInInspector]
	bool isPause;



	/// <summary>
	/// Lazily finds an existing instance in the scene, or creates a new GameObject carrying one, so
	/// callers never get null.
	/// </summary>
	public static GBNHZshow Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<GBNHZshow>();
				if(_instance == null)
				{
					GameObject go = new GameObject("GBNHZshow");
					_instance = go.AddComponent<GBNHZshow>();
				}
			}
			return _instance;
		}
	}

	void Awake() 
	{
		
		
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			
			
			if (adState.Equals("show"))
			{
			}
			// This event is triggered when the ad is closed.  No further Heyzap calls will succeed
			// from your current context until you call show or fetch again.
			if (adState.Equals("hide"))
			{
				// Fetches the next ad as soon as one closes, so an ad is ready when the countdown
				// next expires.
				HZInterstitialAd.Fetch ();
			}
			
			if (adState.Equals("click"))
			{
				
			}
			
			// This event is triggered when there is an error showing the ad.  Typically this will
			// happen when you call show without checking if there is a valid ad to show, or if the
			// network request failed on pre-call or took too long.
			if (adState.Equals("failed"))
			{
			}
			
			// This event is triggered when you call show and there is an ad available.
			if (adState.Equals("available"))
			{
				
			}
			
			// This event is triggered when you call show and there is not a valid ad to show.
			if (adState.Equals("fetch_failed"))
			{
				
			}
			
			// This event is triggered when we are about to play audio, so that you can lower the volume of
			// your game.
			if (adState.Equals("audio_starting"))
			{
				
			}
			
			// This event is triggered when we are finished playing audio, so that you can resume normal
			// game audio.
			if (adState.Equals("audio_finished"))
			{
				
			}
		};



		HZInterstitialAd.SetDisplayListener(listener);
	}



	void OnEnable()
	{
		// Enabling resets the countdown to the full interval; showOnEnable then shortens it to
		// loadtime, giving the first fetch about a second.
		t = updatetime;
		if (showOnEnable)
		{
			Show();
		}

		HZInterstitialAd.Fetch ();
	}

	void PauseOn()
	{
		// Remembers whether the game was already paused, so PauseOff restores a paused state
		// instead of resuming play.
		if(Time.timeScale == 0)	{isPause = true;}
		Time.timeScale = 0;
		AudioListener.volume = 0;
	}
	void PauseOff()
	{
		Time.timeScale = 1;
		if(isPause)	{Time.timeScale = 0; isPause = false;}
		AudioListener.volume = 1;
	}


	public void Show()
	{
		t = loadtime;
	}

	public void ShowNow()
	{
		Debug.Log("Show ADS");

		if (HZInterstitialAd.IsAvailable())
		{
			t = updatetime;
			HZInterstitialAd.Show();
		}
	}

	void Update () 
	{
		// Unscaled time keeps the countdown running while timeScale is 0.
		t -= Time.unscaledDeltaTime;
		if (t < 0) 
		{
			if (HZInterstitialAd.IsAvailable()) 
			{
				t = updatetime;
				HZInterstitialAd.Show();
			}

			// If no ad became available within 1.2 × loadtime past zero (1.2 s with defaults), the
			// countdown restarts at the full interval instead of polling forever.
			if (t<-loadtime*1.2f) 
			{
				t = updatetime;
			}
		}
	}
}
