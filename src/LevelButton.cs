/*
 * Level select button. SetStars shows it locked or open with its earned stars. LoadLevel stores
 * LevelNumber as levelCurrent, which GameManager later uses for stars and advancing, then loads
 * the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    /// <summary>
    /// порядковый номер уровня для загрузки
    /// </summary>
    public int LevelNumber;
    public Text TextLevelNumber;

    public Sprite SpriteButtonOpened;
    public Sprite SpriteButtonLocked;
    public GameObject[] StarsOpened;
    public GameObject[] StarsLocked;

    /// <summary>
    /// метод, загружающий уровень по его номеру (можно сделать через имя уровня если переписать скрипт)
    /// </summary>
    public void LoadLevel()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetInt("levelCurrent", LevelNumber);
        
        Debug.Log("<color=yellow><b>Уровень " + LevelNumber.ToString() + " загружен</b></color>");

        Application.LoadLevel("Game");
    }

    /// <summary>
    /// n of -1 locks the button: locked sprite, all star objects hidden, clicks disabled and number
    /// blank. Otherwise n is 0 to 3. For example, n=2 shows StarsOpened 0 and 1 and hides
    /// StarsOpened 2, while StarsLocked entries from n onward keep their current state.
    /// </summary>
    public void SetStars(int n)
    {
        if (n == -1)
        {
            GetComponent<Image>().sprite = SpriteButtonLocked;
            for (int i = 0; i < 3; ++i)
            {
                StarsOpened[i].SetActive(false);
                StarsLocked[i].SetActive(false);
            }
            GetComponent<Button>().enabled = false;
            TextLevelNumber.text = string.Empty;
        }
        else
        {
            GetComponent<Image>().sprite = SpriteButtonOpened;
            for (int i=0;i<n;++i)
            {
                StarsLocked[i].SetActive(false);
            }
            for (int i=0;i<n;++i)
            StarsOpened[i].SetActive(true);
            for (int i = n; i < 3; ++i)
            {
                StarsOpened[i].SetActive(false);
            }
            TextLevelNumber.text = LevelNumber.ToString();
        
        }

    }

}
