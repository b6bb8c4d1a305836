/*
 * Counts frames over roughly one-second real-time windows and shows the count as FPS in the
 * top-left corner, toggled with F1.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour 
{

	private int frame;
	private double frameStartTime;
	private float fps = 0;
	private bool bShow = false;
	void Start () 
	{
		frameStartTime = Time.realtimeSinceStartup;
		bShow = true;

	}
	
	// Update is called once per frame
	void Update () 
	{
		frame++;
		// Real time ignores time scale, and the window runs just past one second, so 60 frames in
		// 1.02 s shows 60.00.
		if (Time.realtimeSinceStartup - frameStartTime > 1)
		{
			fps = frame;
			frame = 0;
			frameStartTime = Time.realtimeSinceStartup;
		}

		if (Input.GetKeyDown(KeyCode.F1))
		{
			if (bShow)
			{
				bShow = false;
			}	
			else
			{
				bShow = true;
			}
		}
	}

	void OnGUI()
	{
		if (bShow)
		{
		GUI.Label(new Rect(0,0,200,20),"FPS : " + fps.ToString("f2"));
		}
	}


}
