using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Скрипт для постепенного выеходной анимации UI objects
/// </summary>
public class Fader : MonoBehaviour
{
    //время работы скрипта
    public bool isUnscaledDeltaTime;
    /// <summary>
    /// Fade length in seconds; Awake keeps the original value in t.
    /// </summary>
    public float timer = 1f;

    float t;

    Image img;
    float a;

	// Use this for initialization
	void Awake ()
    {
        t = timer;
        img = GetComponent<Image>();
	}

    /// <summary>
    /// Resetting the timer on enable lets the object fade again each time it is shown.
    /// </summary>
    void OnEnable()
    {
        timer = t;
    }
	// Update is called once per frame
	void Update ()
    {
        //отнимаем таймер
        if (isUnscaledDeltaTime)
            timer -= Time.unscaledDeltaTime;
        else
            timer -= Time.deltaTime;
        //применяем альфа канал
        img.color = new Color(img.color.r, img.color.g, img.color.b, timer / t);
        //если время вышло
        if (timer < 0f)
        {
            //обновляем таймер
            timer = t;
            //выключаем объект
            gameObject.SetActive(false);
        }
	}
}
