using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// isKills shows the kills instead of the xp, from the menu or game manager as isMenu says.
/// </summary>
public class TextXp : MonoBehaviour
{
    public bool isMenu;//меню или игра
    public bool isKills;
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
    void Update()
    {
        if (isKills)
        {
            txt.text = isMenu ? mm.kills.ToString() : gm.kills.ToString();
        }
        else if (isMenu)
            txt.text = mm.xp.ToString();
        else
            txt.text = gm.xp.ToString();
    }

 
}
