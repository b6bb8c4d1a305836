using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


//компонент, необходимый для включения/выключения мешколлайдера
[RequireComponent(typeof(EnableMeshCollider))]
public class Init : MonoBehaviour
{
    //список префабов, которые необходимо инициализировать
    public List<GameObject> prefabs;

    //префабы, у которых включен скрипт анимации
    public Transform[] currentPrefab;
    //листы для префабов
    public List<Transform> currentList;
    //указатели
    int i;
    /// <summary>
    /// i indexes prefabs, and j indexes currentPrefab within the current prefab.
    /// </summary>
    int j;
    //таймер
    float timer;
    //включаем ? секунды между появлением объектов (обязательно)
    public float timeDelay = 1.0f;
    //текст
    Text txt;
    //шкала
    Image fill;
    //префаб с экраном загрузки
    public GameObject loadingScreen;
    //родители для всех объектов
    GameObject parent;
    //все мешколлайдеры
    List<MeshCollider> meshCollider;
    EnableMeshCollider enableMesh;
    Canvas canvas;
    GameObject instLoading;

    //статичный синглетон
    private static Init _instance;
    /// <summary>
    /// Lazily finds the scene instance on first access.
    /// </summary>
    public static Init Instance
    {
        get
        {
            //если он еще не задан, ищем его
            if (_instance == null)
                _instance = FindObjectOfType<Init>();
            return _instance;
        }
    }
    //используется при старте
    public void Start()
    {
        // Pauses the game during loading; all timing here uses unscaled time, and OnDestroy sets
        // the scale back to 1.
        Time.timeScale = 0f;
        canvas = FindObjectOfType<Canvas>();

        // The loading screen is placed under the first Canvas found and centred.
        instLoading = Instantiate(loadingScreen, canvas.transform.position, canvas.transform.rotation);
        instLoading.transform.parent = canvas.transform;
        instLoading.transform.localPosition = Vector3.zero;

        //находим шкалу
        foreach (Image img in instLoading.GetComponentsInChildren<Image>())
        {
            if (img.type == Image.Type.Filled)
            {
                fill = img;
                break;
            }
        }
        //находим название объекта
        txt = instLoading.GetComponentInChildren<Text>();
        //получаем скрипт отоврубания мешколлйдеров
        enableMesh = GetComponent<EnableMeshCollider>();
        //чистим список мешколлайдеров
        meshCollider = new List<MeshCollider>();

        //считаем секунды count * time

        timer = timeDelay * 3;
        // With no prefabs there is nothing to set up; Update ends the loading when the timer runs out.
        if (prefabs.Count == 0) return;
        // Sets up the parent and child list for prefab 0 here; later prefabs are set up in Update.
        parent = null;
        //находим родителя первого объекта
        parent = GameObject.Find(prefabs[i].name);
        //если не нашли родителя, добавляем его
        if (parent == null)
        {
            // Reuses a scene object with the same name as the prefab if one exists; otherwise an
            // empty object is created as the parent.
            parent = new GameObject(prefabs[i].name);
        }

        //вносим все дочерние трансформы в лист
        foreach (Transform tran in prefabs[i].transform)
        {
            // currentList keeps growing across prefabs, so children of earlier prefabs stay in the
            // array; the parent check below skips them.
            currentList.Add(tran);
        }


        parent.transform.position = prefabs[i].transform.position;
        parent.transform.rotation = prefabs[i].transform.rotation;
        parent.transform.localScale = prefabs[i].transform.localScale;

    
        //добавляем также в список с анимацией
        currentPrefab = currentList.ToArray();
    }
    //функция включения мешколлайдера
    public void EnableMeshCollider(int i)
    {
        meshCollider[i].enabled = true;
    }
    //используется при апдейте
    void Update()
    {
        //если время вышло
        timer -= Time.unscaledDeltaTime;
        if (timer < 0f)
        {
            //и если есть объекты для инициализации И ТАМ ЕСТЬ СЛОТЫ ДЛЯ АНИМАЦИИ
            if (i < prefabs.Count)
            {



                {
                    //если это объект с анимацией
                    if (j < currentPrefab.Length)
                    {

                        // Only children of the current prefab are cloned; others only advance j
                        // without resetting the timer.
                        if(currentPrefab[j].transform.parent == prefabs[i].transform)
                        {
                            // Copies local transform values, so each clone keeps its offset
                            // relative to the new parent.
                            GameObject clone = Instantiate(currentPrefab[j].gameObject);
                            clone.transform.parent = parent.transform;
                            clone.transform.localPosition = currentPrefab[j].transform.localPosition;
                            clone.transform.localRotation = currentPrefab[j].transform.localRotation;
                            clone.transform.localScale = currentPrefab[j].transform.localScale;
                             
                            // The delay applies only after an actual clone.
                            timer = timeDelay;

                        //шерим по всем дочерним объектам
                        foreach (MeshCollider mesh in clone.GetComponentsInChildren<MeshCollider>())
                            {
                                //если мешколлайдер был выключен, добавляем его к выключенному
                                if (mesh.enabled == false)
                                    meshCollider.Add(mesh);
                            }
                        }
                       
                        // Colliders that start disabled are collected so they can be switched on
                        // later by EnableMeshCollider.
                        j++;
                    }
                    else //иначе переходим к следующему префабу
                    {
                        j = 0;
                        //и следующий объект
                        i++;

                        //если объекты закончились, включаем мешколлайдеры
                        if (i >= prefabs.Count)
                        {
                            // After the last prefab, the collected colliders are handed off and
                            // this component is destroyed, which also unpauses the game.
                            instLoading.SetActive(false);
                            //передаем коллайдеры в скрипт
                            enableMesh.meshCollider = meshCollider;
                            Destroy(this);
                        }
                        else //иначе переходим к следующему объекту
                        {
                            parent = null;
                            parent = GameObject.Find(prefabs[i].name);
                            foreach (Transform tran in prefabs[i].transform)
                            {
                                currentList.Add(tran);
                            }
                            if (parent == null)
                            {
                                parent = new GameObject(prefabs[i].name);
                            }

                            parent.transform.position = prefabs[i].transform.position;
                            parent.transform.rotation = prefabs[i].transform.rotation;
                            parent.transform.localScale = prefabs[i].transform.localScale;
                            currentPrefab = currentList.ToArray();
                        }

                    }
                }
            }
            //если все объекты инитнуты
            else
            { 
                // Reached only when prefabs is empty at the first tick.
                instLoading.SetActive(false);
                //передаем коллайдеры в скрипт
                enableMesh.meshCollider = meshCollider;
                Destroy(this);
            }


        }
        //шкала
        fill.fillAmount = (float)j / currentList.Count;
    }

    /// <summary>
    /// Restores the time scale and starts the round timer in any scene except index 0.
    /// </summary>
    void OnDestroy()
    {
        Time.timeScale = 1f;
        //если уровень игровой  a не меню, запускаем таймер
        if (Application.loadedLevel != 0)
        {
            Main.Instance.gm.needtostart = true;
        }
    }
}
