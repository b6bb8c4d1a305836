/*
 * Holds the battle's score, xp and kills, runs the round countdown on Main's shared timer fields,
 * and handles the pause, win, lose and navigation buttons. Awake loads the saved xp and scores and
 * keeps them as start values, so Lose can show what this battle added. Update counts down only
 * after needtostart is set. When the minutes drop below zero, it calls Lose and schedules
 * ButtonMainMenu. The totals are written to PlayerPrefs before each scene change.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// скрипт самого игрового процесса
/// </summary>
public class GameManager : MonoBehaviour
{
    #region ИГРОВЫЕ ПАРАМЕТРЫ
    [Header("Игровые параметры")]
    public int scoresOnStart;
    public int xpOnStart;
    public int scores;
    public int xp;
    public int kills;

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

    #endregion

    #region КНОПКИ ИГРОВОГО ИНТЕРФЕЙСА

    [Header("GUI")]
    public GameObject PopupPause;
    public GameObject PopupPlayers;
    public GameObject PopupWin;
    public GameObject PopupLose;
    public GameObject PopupShop;
    public GameObject RespButton;
    public GameObject[] StarsEnabled;
    public GameObject[] StarsDisabled;

    public Text TextScores;
    public Text RespTextScores;
    public Text timer;

    /// <summary>
    /// Init sets this true when it is destroyed outside scene 0. Update clears it when time runs
    /// out, so Lose fires once.
    /// </summary>
    public bool needtostart;


    public void ButtonRestart()
    {
        // Saving before the reload carries this battle's totals into the next Awake, which reads
        // them back.
        PlayerPrefs.SetInt("scores",scores);
        PlayerPrefs.SetInt("xp", xp);
        Time.timeScale = 1;
        Application.LoadLevel("Game");
    }

 
    public void ButtonNextLevel()
    {

        Debug.Log("<color=yellow><b>Уровень " + (PlayerPrefs.GetInt("levelCurrent") + 1).ToString() + " загружен</b></color>");
        Time.timeScale = 1;     

        // levelCurrent advances only while it is below levelMax, so on the last level the same
        // level loads again.
        if (PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax"))
            PlayerPrefs.SetInt("levelCurrent", PlayerPrefs.GetInt("levelCurrent") + 1);

		Application.LoadLevel("Game");
    }

    public void SoundPlay(string s)
    {
        GameObject.Find(s).GetComponent<AudioSource>().Play();
    }

    public void ButtonMainMenu()
    {
        PlayerPrefs.SetInt("scores", scores);
        PlayerPrefs.SetInt("xp", xp);
        Time.timeScale = 1;
        Main.Instance.LoseAds();
        Application.LoadLevel("Menu");
    }

    public void ButtonPause(bool pauseOn)
    {
        if (pauseOn)
        {
            Time.timeScale = 1;
            PopupPause.SetActive(true);
            PopupPlayers.SetActive(true);
            
        }
        else
        {
            Time.timeScale = 1;
            PopupPlayers.SetActive(false);
            PopupPause.SetActive(false);
        }
    }
    #endregion

    #region КАМЕРА
    [Header("Главная камера")]
    /// <summary>
    /// главная камера
    /// </summary>
    public Camera CameraMain;
      /// <summary>
    /// свойства прослушивания
    /// </summary>
    public AudioListener CameraAudioListener;
  

    #endregion


    #region ЗВУКИ
    [Header("Звуки")]
    float ftimer;

    #endregion

    void ShowNow()
    {
        GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
    }

    public void Win()
    {
        Time.timeScale = 0f;
        int stars = 0;
        // scores already holds the saved total read in Awake, so it is stored as it is.
        PlayerPrefs.SetInt("scores", scores);
        PopupWin.SetActive(true);
        // Stars from score: 250 gives 2, 310 gives 3, and anything under 200 gives 1.
        if (scores >= 300)
            stars = 3;
        else if (scores >= 200)
            stars = 2;
        else
            stars = 1;
        // The first stars entries show their enabled object and the rest their disabled one, so
        // both arrays need at least three elements.
        for (int i = 0; i < stars; i++)
        {
            StarsEnabled[i].SetActive(true);
            StarsDisabled[i].SetActive(false);
        }
        for(int  i = stars;i<3;i++)
        {
            StarsEnabled[i].SetActive(false);
            StarsDisabled[i].SetActive(true);
        }
        // The per-level best under levelStars plus the level number is only raised, never lowered.
        if ( PlayerPrefs.GetInt("levelStars" +
                PlayerPrefs.GetInt("levelCurrent").ToString()) < stars)
            PlayerPrefs.SetInt("levelStars" + PlayerPrefs.GetInt("levelCurrent").ToString(), stars);
    }

    public void Lose()
    {
        PopupLose.SetActive(true);
        PopupPlayers.SetActive(true);
        RespButton.SetActive(false);
        RespTextScores.text = "ROUND IS OVER";
        PlayerPrefs.SetInt("scores", scores);
        PlayerPrefs.SetInt("xp", xp);

        //передаем информацию  о смерти
        Main.Instance.plc.isAlive = false;
        // The death is sent to other clients only from a networked controller that is neither main
        // nor a bot.
        if (Main.Instance.plc.isSingleMode == false && Main.Instance.plc.isMain == false && Main.Instance.plc.isBot == false)
            Main.Instance.plc.photonView.RPC("SendDeath", PhotonTargets.Others, Main.Instance.plc.mechName, Main.Instance.plc.isAlive);
        if (Main.Instance.plc.isMain)
        {
            Main.Instance.txtXpOnCurrentBattle.text = "+" + (Main.Instance.gm.xp - Main.Instance.gm.xpOnStart).ToString();
            Main.Instance.txtScoresOnCurrentBattle.text = "+" + (Main.Instance.gm.scores - Main.Instance.gm.scoresOnStart).ToString();
            Main.Instance.txtKills.text = Main.Instance.gm.kills.ToString();

            LANRIDORFlurry.Instance.pSetEventKeyVal("Lose", "Kills=" + Main.Instance.plc.localKills.ToString() + ", xp=" + Main.Instance.gm.xp.ToString() + ", gold=" + Main.Instance.gm.scores.ToString());

            // In single mode, every PlayerController and its NavMeshAgent is switched off, which
            // stops all mechs.
            if (Main.Instance.plc.isSingleMode)
            {
                PlayerController[] playerController = FindObjectsOfType<PlayerController>();
                foreach (PlayerController pc in playerController)
                {
                    pc.gameObject.GetComponent<NavMeshAgent>().enabled = false;
                    pc.enabled = false;
                }
            }
        }
     
       
    }

    // Use this for initialization
    void Awake()
    {

        // Missing keys give 0, so a first run starts from zero totals.
        xp = PlayerPrefs.HasKey("xp") == true ? PlayerPrefs.GetInt("xp") : 0;
        scores = PlayerPrefs.HasKey("scores") == true ? PlayerPrefs.GetInt("scores") : 0;
        xpOnStart = xp;
        scoresOnStart = scores;
        // Sound is heard only when the saved sound setting equals 1.
        CameraAudioListener.enabled = PlayerPrefs.GetInt("sound") == 1;


    }

    // каждый фрейм обновляем таймер раунда
    void Update()
    {


        TextScores.text = scores.ToString();

        if (needtostart)
        {
            // milsec wraps to 0.99 and takes a second. sec wraps to 59 and takes a minute. For
            // example, sec 1 with milsec at 0.01 becomes sec 0 and, in the same frame, sec 59 with
            // one minute less. Once min falls below 0, the else branch ends the round.
            if (Main.Instance.min >= 0)
            {
                
                Main.Instance.ftimer -= Time.unscaledDeltaTime;
				Main.Instance.milsec -= Time.unscaledDeltaTime;
                if (Main.Instance.milsec <= 0.01f) { Main.Instance.milsec = 0.99f; Main.Instance.sec -= 1; }
                if (Main.Instance.sec <= 0) { Main.Instance.sec = 59; Main.Instance.min -= 1; }

                timer.text = "Time left  : " + Main.Instance.min.ToString("00") + "." + Main.Instance.sec.ToString("00") + Main.Instance.milsec.ToString(".00");

            }
            else
            {
                timer.text = "Time left  : 00.00.00";
                Main.Instance.plc.isAlive = false;
                needtostart = false;
                Lose();

                if (PlayerPrefs.GetInt("GBNHZloseinmenu") == 0)
                {
                    PlayerPrefs.SetInt("GBNHZloseinmenu", 1);
                    
                }
                // Lose only shows the popups. The return to the menu comes four seconds later.
                Invoke("ButtonMainMenu", 4f);


            }

        }
    }
}
