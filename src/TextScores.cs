using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each frame, copies the score from the menu or game manager into this Text, depending on isMenu.
/// </summary>
public class TextScores : MonoBehaviour
{
    public bool isMenu;//меню или игра
    MenuManager mm;
    GameManager gm;
    Text txt;

    // Use this for initialization
	void Awake ()
    {
        txt = GetComponent<Text>();
        if (isMenu)
        {
            mm = FindObjectOfType<MenuManager>();
        }
        else
        {
            gm = FindObjectOfType<GameManager>();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (isMenu)
        {
            txt.text = mm.scores.ToString();
        }
        else
        {
            txt.text = gm.scores.ToString();
        }
    }

   

}
