using UnityEngine;

/// <summary>
/// Destroys its object once Life drops below zero, using scaled or unscaled time as chosen.
/// </summary>
public class Destroyer : MonoBehaviour
{
    //включение паузозависимости таймера
    public bool IsUnscaledTimer;
    //таймер жизни
    public float Life = 1.0f;
    
    //метод, вызываемый каждый кадр
    void Update()
    {
        //при наличии паузы или когда игра запущена
        if (IsUnscaledTimer)
            Life -= Time.unscaledDeltaTime;
        else
            Life -= Time.deltaTime;
        //если таймер закончился
        if (Life < 0f)
        {
            //удаляем объект
            Destroy(gameObject);
        }
    }
}
