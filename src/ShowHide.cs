/*
 * Each frame shows btn1 and btn2 while any listed menu object is active and hides them when none
 * is, calling SetActive only on a change.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour 
{
	public GameObject[] menu;
	public GameObject btn1, btn2;
	bool b;
	int i;

	void Update () 
	{
		b = false;
		foreach (GameObject h in menu)
		{
			if (h.activeSelf) {b = true;}
		}
		if (b)
		{
			if (!btn1.activeSelf)	{btn1.SetActive(true);}
			if (!btn2.activeSelf)	{btn2.SetActive(true);}
		}
		else
		{
			if (btn1.activeSelf)	{btn1.SetActive(false);}
			if (btn2.activeSelf)	{btn2.SetActive(false);}
		}

	}
}
