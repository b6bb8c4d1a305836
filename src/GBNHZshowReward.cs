using UnityEngine;
using System;
using Heyzap;

/// <summary>
/// One-shot rewarded ad request: it fetches on Awake, waits up to loadtime, then always destroys
/// itself.
/// </summary>
public class GBNHZshowReward : MonoBehaviour 
{
	bool showOnEnable = true;
	float loadtime = 3.5f;
	float updatetime = 10000f;
	float t = 0;

	[HideInInspector]
	bool isPause;

	public GameObject btn;

	void Awake ()
	{
		loadtime = 3.5f;
		updatetime = 10000f;
		ShowReward();
	}



	void Start()
	{
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{

			
			if (adState.Equals("show"))
			{
				// Pauses game time and audio while the rewarded ad is on screen.
				PauseOn();
			}
			

			if (adState.Equals("hide"))
			{
				PauseOff();
				// rewardType 0 grants 200 points to the menu score and saves them; rewardType 1
				// grants nothing.
				if (rewardType == 0)
				{
					GameObject.Find("CanvasMenu").GetComponent<MenuManager>().scores += 200;
					PlayerPrefs.SetInt("scores", GameObject.Find("CanvasMenu").GetComponent<MenuManager>().scores);
				}
				else if (rewardType == 1)
				{

				}
			}
			
			if (adState.Equals("click"))
			{
				
			}
			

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
			

			if (adState.Equals("audio_starting"))
			{
				
			}
			
			// This event is triggered when we are finished playing audio, so that you can resume normal
			// game audio.
			if (adState.Equals("audio_finished"))
			{
				
			}
		};
		
		HZIncentivizedAd.SetDisplayListener(listener);
	}









	void PauseOn()
	{
		if (Time.timeScale == 0) {isPause = true;}
		Time.timeScale = 0;
		AudioListener.volume = 0;
	}
	void PauseOff()
	{
		Time.timeScale = 1;
		if (isPause) {Time.timeScale = 0; isPause = false;}
		AudioListener.volume = 1;
	}








	public void ShowReward()
	{
		t = loadtime;
		HZIncentivizedAd.Fetch();
	}
	public int rewardType;

	void Update ()
	{

		
		t -= Time.unscaledDeltaTime;

		// Availability is only checked in the last 2 seconds; with loadtime 3.5 that is after 1.5
		// seconds of fetching.
		if (t<2f)
		{
			

			// Timeout: the button stops loading and this object is destroyed without showing
			// anything.
			if (t < 0) 
			{
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}

			if (HZIncentivizedAd.IsAvailable()) 
			{
				t = updatetime;
				HZIncentivizedAd.Show();
				// Shows the ad and destroys this object, so the listener registered in Start lives
				// on only in the SDK.
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
			
		}
	}

}
