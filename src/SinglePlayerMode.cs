/*
 * Manages bots for a single-player or emptied match. When gameMode is above zero, Start spawns the
 * local player from the bot prefab far off the map, binds it to phtn, hides Main's bases and
 * queues gameMode bots. Every 21st frame, Update counts Player-tagged controllers. It either turns
 * a lone main player into single mode with two queued bots, or removes the bots while several
 * non-bots are present. Queued bots then spawn one per 201 frames.
 */
using UnityEngine;

public class SinglePlayerMode : MonoBehaviour
{
 
    public GameObject bot;
    public int numbersOfBots;
    GameObject g;
    public DemoRPGMovement phtn;
    PlayerController plc;
    int t;
 
    int frameCounter;
    bool withbots;
    GameObject[] gomechs;

	
	void Start ()
    {
 
        if (PlayerPrefs.GetInt("gameMode") > 0)
        {
            phtn.GetComponent<ShowStatusWhenConnecting>().enabled = false;
            GameObject mainplayer = Instantiate (bot, new Vector3(-1000f, 100f, -1000f), Quaternion.identity);
            plc = mainplayer.GetComponent<PlayerController>();
            plc.isSingleMode = true;
            phtn.Bind(plc);
            for (int i = 0; i<Main.Instance.bases.Length;++i) Main.Instance.bases[i].SetActive(false);
            numbersOfBots = PlayerPrefs.GetInt("gameMode");

        }
    }


    void DestroyAllBots()
    {
        gomechs = GameObject.FindGameObjectsWithTag("Player"); 
        for (int i = 0; i < gomechs.Length; ++i)
        {
            if (gomechs[i].GetComponent<PlayerController>() != null && gomechs[i].GetComponent<PlayerController>().isBot == true)
            {
                Debug.Log("Бот удален");
                Destroy(gomechs[i]);
            }
        }
    }

    /// <summary>
    /// Counts Player-tagged objects whose PlayerController is a bot. Objects without the component
    /// are skipped, and gomechs is overwritten.
    /// </summary>
    int CountOfBots()
    {
        int result = 0;
        gomechs = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < gomechs.Length; ++i)
        {
            if (gomechs[i].GetComponent<PlayerController>() != null && gomechs[i].GetComponent<PlayerController>().isBot == true)
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Counterpart of CountOfBots that counts controllers whose isBot is not set.
    /// </summary>
    int CountOfPlayers()
    {
        int result = 0;
        gomechs = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < gomechs.Length; ++i)
        {
            if (gomechs[i].GetComponent<PlayerController>() != null && gomechs[i].GetComponent<PlayerController>().isBot != true)
            {
                result++;
            }
        }
        return result;
    }

    void Update()
    {
        frameCounter++;
        if (frameCounter > 20)
        {
            frameCounter = 0;
            int botCount = CountOfBots();
            int playerCount = CountOfPlayers();
            // When only the main local player with id 0 remains, no bot is queued and the lose popup is not shown,
            // the mech drops into single mode and two more bots are queued.
            if (CountOfBots() == 0 && numbersOfBots == 0 && CountOfPlayers() == 1 && GameObject.Find("Player(Clone)").GetComponent<PlayerController>().isMain && GameObject.Find("Player(Clone)").GetComponent<PlayerController>().playerId == 0 && Main.Instance.gm.PopupLose.activeSelf == false) //все ушли кроме игрока
            {
                numbersOfBots = 2;
                Debug.Log("Mech " + GameObject.Find("Player(Clone)").GetComponent<PlayerController>().mechName + " change state to singleplayer");
                GameObject.Find("Player(Clone)").GetComponent<PlayerController>().isSingleMode = true;
            }
            else if (botCount > 0 && playerCount > 1)
            {
                // Reached when at least one bot and two or more non-bot controllers are found.
                // Every bot is then destroyed.
                DestroyAllBots();
            }
        }

        // A pending bot is created every 201 frames, so two queued bots take about 402 frames.
        if (numbersOfBots > 0)
        {
            t++;
            if (t > 200)
            {
                t = 0;

              
                CreateRandomBot();
                numbersOfBots--;
            }
        }
    }

    /// <summary>
    /// Names the bot "Bot #" with a number from 1000 to 9998. The int Random.Range excludes its
    /// upper bound, so leg and body indices come out below the main player's, or 0 when the main
    /// player's index is 0. The weapon index is set to 0.
    /// </summary>
    void CreateRandomBot()
    {
        g = Instantiate(bot);
        plc = g.GetComponent<PlayerController>();
        plc.isBot = true;
        plc.isSingleMode = true;
        plc.mechName = "Bot #" + UnityEngine.Random.Range(1000, 9999).ToString();
        plc.m_CurrentLeg = UnityEngine.Random.Range(0, Main.Instance.plc.m_CurrentLeg);
        plc.m_CurrentBody = UnityEngine.Random.Range(0, Main.Instance.plc.m_CurrentBody); 
        plc.m_CurrentWeapon0 =0;
    }
}
