/*
 * Fills a progress bar and percentage text over a randomly paced fake load, then loads the Menu
 * scene once the accumulated time passes FakeLoadingTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class FakeLoading : MonoBehaviour
{

    public float FakeLoadingTime = 3f;
    public Image ProgressBar;
    public Text Progress;

    float percent;
    float time;

    float speed;
    float fs;

    void Awake()
    {
        time = 0f;
    }

	// Update is called once per frame
	void Update ()
    {
        // fs grows at a random rate each frame. Each time it passes 1, a new speed between 0.1 and
        // 3 is drawn, so speed stays 0 until then.
        fs += Time.deltaTime * Random.Range(0.25f, 1.5f);
        if (fs > 1)
        {
            speed = Random.Range(0.10f, 3); fs = 0;
        }
        time += Time.deltaTime*speed;
        percent = time / FakeLoadingTime;
        ProgressBar.fillAmount = percent;
        Progress.text = "LOADING..." + ((int)(100 * percent)).ToString() + "%";
        if (time > FakeLoadingTime)
        {
            Application.LoadLevel("Menu");
        }

    }
}
