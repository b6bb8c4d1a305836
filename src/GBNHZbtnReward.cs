using UnityEngine;

/// <summary>
/// The rewarded-ad button.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour
{
	public void EndLoading()
	{
	}
}
