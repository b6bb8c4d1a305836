using UnityEngine;

/// <summary>
/// Hides or destroys the object after timer seconds, counted from Awake.
/// </summary>
public class HideByTimer : MonoBehaviour
{
    public bool isDestroy;
    public bool isUnscaledDeltaTime;

    public float timer = 1f;
    float t;
    void Awake()
    {
        // Once t has reset after hiding, the countdown runs again each time the object is
        // re-enabled.
        t = timer;
    }

    // Update is called once per frame
    void Update()
    {
        //если есть время и не стоит пауза
        if (t > 0f)
        {
            //отсчитываем время
            if (isUnscaledDeltaTime)
                t -= Time.unscaledDeltaTime;
            else
                t -= Time.deltaTime;
            //когда время вышло
            if (t <= 0f)
            {
                //обновляем таймер
                t = timer;
                //удаляем или выключаем объект
                if (isDestroy)
                    Destroy(gameObject);
                else
                    gameObject.SetActive(false);


            }
        }
    }
}
