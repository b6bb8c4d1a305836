using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Enables the listed colliders one at a time, timeDelay apart in unscaled time, then removes
/// itself.
/// </summary>
public class EnableMeshCollider : MonoBehaviour
{

    int i;
    float timer;
    public List<MeshCollider> meshCollider;
    public float timeDelay = 1.0f;

    // Use this for initialization
    public void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (meshCollider != null)
            if (meshCollider.Count > 0)
            {
                //если время прошло и цикл продолжается
                timer -= Time.unscaledDeltaTime;
                // The first collider is enabled on the first frame, since timer starts at zero.
                if (timer < 0f)
                {
                    if (i < meshCollider.Count)
                    {
                        //включаем мешколлайдер
                        meshCollider[i].enabled = true;
                        //увеличиваем указатель
                        i++;
                        //обнуляем таймер
                        timer = timeDelay;
                    }
                    else //цикл закончен - удаляем компонент
                    {
                        // Runs once every collider is on; if the list is empty or null, the
                        // component stays and does nothing.
                        Destroy(this);
                    }
                }
            }
    }
}
