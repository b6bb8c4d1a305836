/*
 * Acts as the match scene's hub, holding audio, UI and player references and connecting input,
 * respawn and ad counters to the local PlayerController. Every 21st frame it rebuilds a four-slot
 * player table indexed by playerId. It then refreshes the scoreboard names and kills and the radar
 * icon colours from that table. Every frame it places radar icons around the local player's icon.
 * Online, it mirrors fire state and revives over Photon RPCs and takes the kill count from the
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour
{

	private static Main _instance;


	[Header("Sounds")]
	public AudioSource music;

	public AudioSource soundClick;

	public AudioSource soundCoin;

	public Transform[] spawns;

	public AudioSource[] soundsWeapon;


	public AudioSource[] soundsBullet;

	public AudioSource soundMove;

	public GameManager gm;

	public Text txtKills;

	public Text txtScoresOnCurrentBattle;

	public Text txtXpOnCurrentBattle;

	public SmoothFollow smoothFollow;

	public Text textID;

	public Vector2 vector2Up = new Vector2(0, 1);
	public PlayerController plc;

	public int playerId;

	public float rt;

	public GameObject[] goPlayers;

	public GameObject[] goPlayers2;

	public int[] mesh;

	public PlayerController[] goPlayerControllers;

	public Transform[] trPlayers;

	public int numberOfPlayer;

	[Header("Radar Photon")]
	public float rtimer = 1f;

	public Transform trimgd0;

	public Transform trimgd1;

	public float kScaler = 1f;

	public float rad = 5f;

	public Transform[] trImgs;

	private Vector3 dv;

	public GameObject[] bases;

	public GameObject goTextBonusXP;

	public Text textBonusXP;

	public Text txtHealth;

	public Text txtArmor;


	public bool isSingleMode;

	public Text textStatusBar;

	public SimpleSwipe simpleSwipe;

	public float timerAds;

	public float milsec;

	public float sec;

	public float ftimer;

	public int min;

	private int frameCounter;
	private int nmechs;

	public string[] playersName;
	public int[] playersKills;

	public Text[] playersStatText;
	public Text[] playersStatTextKills;

	public Image[] imgsRadar;

	/// <summary>
	/// Lazily cached; if the cached object has been destroyed, Unity's null check fails and
	/// FindObjectOfType runs again.
	/// </summary>
	public static Main Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<Main>();
			}
			return _instance;
		}
	}

	public void ActiveDeactiveWeapon(int n)
	{


	}




	/// <summary>
	/// Rotates about the z axis, so (1,0) turned by 90 degrees gives (0,1).
	/// </summary>
	public static Vector2 Rotate(Vector2 v, float degrees)
	{
		return Quaternion.Euler(0, 0, degrees) * v;
	}

	public void SetNewVec()
	{

	}

	void OnDestroy()
	{
		// Leaves the Photon session whenever this object is destroyed, including on scene unload.
		PhotonNetwork.Disconnect();
	}



	public void PauseAds()
	{
		// The stored counter rises on each call: the first call shows the popup, the second does
		// nothing, and the third and later ones reset the other key to 0.
		PlayerPrefs.SetInt("GBNHZP", PlayerPrefs.GetInt("GBNHZP") + 1);
		if (PlayerPrefs.GetInt("GBNHZP") == 1)
		{
			GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
		}
		if (PlayerPrefs.GetInt("GBNHZP") >= 3)
		{
			PlayerPrefs.SetInt("GBNHZ", 0);
		}
	}

	void ShowNow()
	{
		GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
	}

	public void LoseAds()
	{
		// The check runs before the increment, so the ad fires on losses 1, 6, 11 and so on.
		if (PlayerPrefs.GetInt("GBNHZlose") % 5 == 0)
		{
			ShowNow();
		}
		PlayerPrefs.SetInt("GBNHZlose", PlayerPrefs.GetInt("GBNHZlose") + 1);

	}
	public void FindAllPlayers()
	{
		if (isSingleMode)
		{
			goPlayers2 = GameObject.FindGameObjectsWithTag("Player");
			goPlayers = new GameObject[4];

			for (int i = 0; i < goPlayers2.Length; i++)
			{
				// Assumes every tagged object has a PlayerController with a playerId from 0 to 3;
				// the online branch below skips objects lacking the component.
				goPlayers[goPlayers2[i].GetComponent<PlayerController>().playerId] = goPlayers2[i];

			}

			// Four slots indexed by playerId, as online, so a gap in the ids leaves a null slot.
			trPlayers = new Transform[goPlayers.Length];

			for (int i = 0; i < goPlayers.Length; i++)
			{
				if (goPlayers[i] != null)
				{
					trPlayers[i] = goPlayers[i].transform;
				}

			}

		}
		else
		{
			goPlayers2 = GameObject.FindGameObjectsWithTag("Player");
			goPlayers = new GameObject[4];

			for (int i = 0; i < goPlayers2.Length; i++)
			{
				if (goPlayers2[i] != null && goPlayers2[i].GetComponent<PlayerController>() != null)
				{
					goPlayers[goPlayers2[i].GetComponent<PlayerController>().playerId] = goPlayers2[i];
				}

			}

			trPlayers = new Transform[goPlayers.Length];

			for (int i = 0; i < goPlayers.Length; i++)
			{
				if (goPlayers[i] != null)
				{
					trPlayers[i] = goPlayers[i].transform;
				}

			}

		}

	}

	public void SetOnFireBool(bool b )
	{
		// Sets the flag locally first; online, the RPC tagged with mechName lets the other
		// clients' copies mirror it.
		plc.isFireBool = b;
		if (!plc.isSingleMode)
		{
			plc.photonView.RPC("SendFire", PhotonTargets.Others, plc.mechName, b);
		}
	}

	public void SetTurnH(float t)
	{
		plc.SetTurnH(t);
	}
	public void RespawnPlayer()
	{
		// Hides the lose and player popups, moves the local mech to the spawn point matching its
		// playerId, refills health and armor, then revives it on all clients, this one included.
		gm.PopupLose.SetActive(false);
		gm.PopupPlayers.SetActive(false);


		plc.gameObject.transform.position = spawns[plc.playerId].transform.position;

		plc.health = plc.healthMax;
		plc.armor = plc.armorMax;
		plc.fx.SetActive(true);
		plc.flame.SetActive(false);
		plc.photonView.RPC("SendRevive", PhotonTargets.All, plc.mechName);
	}



	// Use this for initialization
	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		mesh = new int[3];
		for (int i = 0; i < mesh.Length; i++)
		{
			mesh[i] = 0;
		}


		// Both values describe the same five-minute span: 5 minutes and 300 seconds.
		min = 5;
		ftimer = 300;
		// The distance between the two marker transforms sets the radar radius in UI units, beyond
		// which icons are hidden.
		rad = Vector3.Distance(trimgd0.position, trimgd1.position);


		if (PlayerPrefs.GetInt("gameMode") > 0)
		{
			isSingleMode = true;
		}
		textBonusXP = goTextBonusXP.GetComponent<Text>();


		imgsRadar = new Image[4];

		for (int i = 0; i < imgsRadar.Length; i++)
		{
			imgsRadar[i] = trImgs[i].GetComponent<Image>();
		}

	}


	// Update is called once per frame
	void Update()
	{
		if (timerAds > 0)
		{
			timerAds -= Time.deltaTime;
			if (timerAds <= 0)
			{
				timerAds = 0;
			}
		}



		frameCounter++;
		// The counter resets once it passes 20, so the table refresh runs on every 21st frame.
		if (frameCounter > 20)
		{
			frameCounter = 0;

			FindAllPlayers();

			playersName = null;
			playersName = new string[trPlayers.Length];

			playersKills = null;
			playersKills = new int[trPlayers.Length];


			for (int i = 0; i < trPlayers.Length; i++)
			{
				if (trPlayers[i] != null)
				{

					// Other players show their own localKills in red; the local slot, or every
					// slot when plc is null, shows gm.kills in blue.
					if (plc != null && i != plc.playerId)
					{
						playersKills[i] = trPlayers[i].GetComponent<PlayerController>().localKills;
						imgsRadar[i].color = Color.red;
					}
					else
					{
						playersKills[i] = gm.kills;
						imgsRadar[i].color = Color.blue;
					}
					playersName[i] = trPlayers[i].GetComponent<PlayerController>().mechName;
				}
				else
				{

					imgsRadar[i].color = new Color(0, 0, 0, 0);
				}
			}

			for (int i = 0; i < 4; i++)
			{
				// Any slot beyond the table's length shows "-" in both columns.
				if (i < trPlayers.Length)
				{
					if (plc != null && i != plc.playerId)
					{
						playersStatText[i].text = playersName[i];
						playersStatTextKills[i].text = playersKills[i].ToString();
					}
					else
					{
						playersStatText[i].text = playersName[i] + " [YOU]";
						playersStatTextKills[i].text = playersKills[i].ToString();
					}
				}
				else
				{
					playersStatText[i].text = "-";
					playersStatTextKills[i].text = "-";
				}
			}

		}

		for (int i = 0; i < trPlayers.Length; i++)
		{
			if (plc != null && i != plc.playerId)
			{

				if (trPlayers[i] != null)
				{
					// World x and z map to icon x and y. For example, dv=(3,0,4) with kScaler 1
					// gives magnitude 5, which is not below a rad of 5, so that icon is hidden.
					dv = trPlayers[i].position - trPlayers[plc.playerId].position;

					if ((new Vector3(dv.x, dv.z, 0) * kScaler).magnitude < rad)
					{
						// Players below y -50 are hidden and parked on the local icon.
						if (trPlayers[i].position.y > -50f)
						{
							trImgs[i].position = trImgs[plc.playerId].position + new Vector3(dv.x, dv.z, 0) * kScaler;

						}
						else 
						{
							imgsRadar[i].color = new Color(0, 0, 0, 0);
							trImgs[i].position = trImgs[plc.playerId].position;

						}

					}
					else 
					{
						imgsRadar[i].color = new Color(0, 0, 0, 0);
						trImgs[i].position = trImgs[plc.playerId].position;

					}
				}
				else
				{
					trImgs[i].position = trImgs[plc.playerId].position;
					imgsRadar[i].color = new Color(0, 0, 0, 0);
				}
			}
		}

		if (!isSingleMode && plc != null)
		{
			// Online, the controller's count is authoritative, and the scoreboard reads it from
			// gm.kills for the local row.
			gm.kills = plc.localKills;
		}




	}
}
