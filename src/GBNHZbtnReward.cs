using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewarded-ad button: a click starts one reward request and the button waits, not pressable,
/// until the request ends.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour
{
	public void ShowReward()
	{
		GameObject go = new GameObject("GBNHZshowReward");
		go.AddComponent<GBNHZshowReward>().btn = gameObject;
		GetComponent<Button>().interactable = false;
	}

	public void EndLoading()
	{
		GetComponent<Button>().interactable = true;
	}
}
