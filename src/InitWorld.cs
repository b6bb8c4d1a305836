/*
 * Instantiates each prefab in gos once when the scene starts.
 */
using UnityEngine;

public class InitWorld : MonoBehaviour
{

    public GameObject[] gos;
	// Use this for initialization
	void Start ()
    {
        foreach (GameObject g in gos)
        {
            Instantiate(g);
        }
	}
}
