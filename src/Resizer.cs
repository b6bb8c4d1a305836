/*
 * Stores each button's starting position on wake, then scales its x by current screen aspect over
 * the w:h design aspect; U reapplies it.
 */
using UnityEngine;

public class Resizer : MonoBehaviour 
{
	public float w = 4, h = 3;
	float k = 1;
	public GameObject[] btn;
	Vector3[] vbtn;
	float cw, ch, ck;

	public void ResizeGUI()
	{
		k = w / h;
		
		cw = Screen.width; 			// Текущая ширина
		ch = Screen.height; 			// Высота
		ck = cw / ch; 					// Текущее соотношение сторон
		
		for (int i = 0; i < btn.Length; i++)
		{
			// With design 4:3 on a 16:9 screen, ck/k is about 1.33, so x = 300 becomes about 400.
			btn[i].transform.position = new Vector3(vbtn[i].x * ck/k, vbtn[i].y, vbtn[i].z);
		}
	}


	public void Awake()
	{
		vbtn = new Vector3[btn.Length];
		for (int i = 0; i < btn.Length; i++) 
		{
			vbtn[i] = btn[i].transform.position;
		}
		ResizeGUI();
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.U))
		{
			ResizeGUI();
		}

	}
}
