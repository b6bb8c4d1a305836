// Stand-in for the analytics wrapper (LANRIDORFlurry): each event is logged.
using UnityEngine;

public class LANRIDORFlurry
{
	public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

	public void pSetEventKeyVal(string key, string value)
	{
		Debug.Log("Analytics event " + key + ": " + value);
	}
}
