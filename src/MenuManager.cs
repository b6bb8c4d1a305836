/*
 * Runs the main menu and shop scene. On Awake it seeds and reads PlayerPrefs (sound, scores, xp,
 * kills, level stars, part ownership) and builds the level buttons. It then turns the leg, body
 * and weapon prefab arrays into a preview mech, plus parallel ownership and component arrays. UI
 * buttons call the buy and equip methods, which deduct scores, write flags back to PlayerPrefs,
 * and refresh button colours, info texts and the preview. Update moves the camera toward a chosen
 * point, swaps the buy and play buttons for the current tank, and counts down the ad cooldown.
 * PlayerPrefsLoad must run before ShopLoad, because ShopLoad's info panels compare prices against
 * the scores it loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    [Header("Игровые параметры")]
    public int LevelMax = 6;

    [Header("GUI")]
    public GameObject PopupMainMenu; // GUI - главное меню
    public GameObject PopupLevels; // GUI - выбор уровней
    public GameObject PopupOptions; // GUI - панель опций

    public GameObject TextLoading; // GUI - Текст "Загрузка..."
    public GameObject TextLoadingLevel; // GUI - текст "Загружается уровень..."


    [Header("Кнопка Звук Вкл/Выкл")]
    public Image ImageSoundButton; // Значок кнопки вкл/откл звука
    public Sprite SoundEnabled; // Спрайт кнопки со вкл звуком
    public Sprite SoundDisabled; // Спрайт кнопки с выкл звуком

    [Header("Кнопки выбора уровня")]
    public GameObject PanelLevels; // Панель, на которой расположены все кнопки уровней
    public GameObject LevelButton; // Префаб GUI кнопки выбора уровня
    /// <summary>
    /// Replaced in PlayerPrefsLoad by an array of LevelMax entries. Entry 0 is the LevelButton
    /// object already in the scene, and entries 1..LevelMax-1 are its clones.
    /// </summary>
    public LevelButton[] LevelButtons; // Класс - кнопка выбора уровня

    /// <summary>
    /// Shop button tints: grey for parts not owned, white for owned, yellow for the equipped one.
    /// The yellow tint is applied last, so it overrides the other two.
    /// </summary>
    public Color colorShopButtonClosed = new Color(0.5f, 0.5f, 0.5f); // цвет кнопки закрытой в магазине
    public Color colorShopButtonOpened = new Color(1f, 1f, 1f); // цвет кнопки открытой в магазине
    public Color colorShopButtonSelected = new Color(1f, 1f, 0f); // цвет выбранной в магазине
    [Header("Главная камера")]
    public Camera CameraMain; // Главная камера
    public AudioListener CameraAudioListener; // Аудио-прослушка камеры
    /// <summary>
    /// Target points for the camera. SetCameraPos picks one by index and Update moves the camera
    /// toward it.
    /// </summary>
    public GameObject[] cameraPos;
    /// <summary>
    /// Set by SetCameraPos and cleared by Update once the camera is within 0.2 units of the target.
    /// </summary>
    bool needToChangePos = false;
    public int pos = 0;
    [Header("Shop")]
    [Header("Звуки")]
   
    public int scores = 0, xp = 0, kills = 0;

    public GameObject[] mechLegs;
    public GameObject[] mechBodies;
    public GameObject[] mechWeapons;


    /// <summary>
    /// Indices of the equipped parts. currentTank selects which prefab of each array UpdateTankView
    /// instantiates, and it also sets the tank price in ButtonBuyTank and Update.
    /// </summary>
    public int currentLeg = 0, currentBody = 0, currentWeapons = 0, currentTank = 0;
    /// <summary>
    /// Only the value 1 is handled by the switch statements in the weapon methods. Slot 1 maps to
    /// the key suffix 0, e.g. "currentWeapons0".
    /// </summary>
    public int currentWeaponsSlot = 0;

    public int selectedTank = 0;
    /// <summary>
    /// selectedLeg and selectedBody are what the info panels show. They can point at a part that is
    /// not owned, while currentLeg and currentBody only change when an owned part is equipped.
    /// </summary>
    public int selectedLeg = 0;
    public int selectedBody = 0;

    /// <summary>
    /// Live preview objects in the scene. UpdateTankView replaces them, and UpdateMechView copies
    /// stats into them.
    /// </summary>
    public GameObject currentMechLeg;
    public GameObject currentMechBody;
    public GameObject[] currentMechWeapons;

    /// <summary>
    /// Ownership flags, one per prefab index: 0 means not owned, any other value means owned. Each
    /// is persisted under its prefix followed by the index.
    /// </summary>
    public int[] bTanks;
    public int[] bMechLegs;
    public int[] bMechBodies;
    public int[] bMechWeapons0;

    public Transform mechPlace;
    public Transform trBodyPlace;
    /// <summary>
    /// Entry 0 is overwritten in each UpdateTankView with the current body's trWeaponR mount.
    /// </summary>
    public Transform[] trWeaponPlaces;
    
    public Image imgCurrentBody;
    public Image imgCurrentLeg;
    public Image imgCurrentWeapons;

	public Text TextCurrentBody;
	public Text TextCurrentLeg;
	public Text TextCurrentWeapons;

    public Image[] buttonsShopBodyImage;
    public Image[] buttonsShopLegsImage;
    public Image[] buttonsShopWeaponsImage;

    /// <summary>
    /// Filled in ShopLoad from the prefabs' components. Cost, name, sprite and stats for the shop
    /// panels are read from here.
    /// </summary>
    public MechBody[] classMechBodies;
    public MechLeg[] classMechLegs;
    public MechWeapon[] classMechWeapons;

    [Header("INFO")]
    public Sprite spriteGreen;
    public Sprite spriteRed;
    public Image imgButtonBuyBody;
    public Image imgButtonBuyLeg;
    public Image imgButtonBuyWeapon;

    public Text textBodyName;
    public Text textLegName;
    public Text textWeaponName;

    public Text textBodyHealth;
    public Text textBodyArmor;
    public Text textBodyCost;

    public Text textLegSpeed;
    public Text textLegRotationSpeed;
    public Text textTowerRotationSpeed;
    public Text textLegCost;

    public Text textWeaponDamage;
    public Text textWeaponRange;
    public Text textWeaponSpeed;
    public Text textWeaponRechSpeed;
    public Text textWeaponCost;

    /// <summary>
    /// Stat readouts shared by UpdateMechView and UpdateTankView. Both scale the turn speeds by 100
    /// before display.
    /// </summary>
    public Text textFirstUpg, textSecondUpg, textThridUpg, textFourthUpg, textFifthUpg, textSixthUpg, textSeventhUpg;

    public Button ArrowLeft,ArrowRight;
    public Button btnBuyTank, btnPlay;
    /// <summary>
    /// Accumulates unscaled time every frame.
    /// </summary>
    float ftimer = 0;

    /// <summary>
    /// Ad cooldown in seconds. ShowAdsInMag acts only while it is exactly 0, and sets it to 30
    /// after showing. Update counts it down with scaled time and clamps it to 0.
    /// </summary>
    public float timerAds = 0;

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

    /// <summary>
    /// Only stores the target index and starts the move; Update performs the movement. poss must be
    /// a valid index into cameraPos.
    /// </summary>
    public void SetCameraPos(int poss)
    {
        needToChangePos = true;
        pos = poss;
    }

    public void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }
    public void btnQuit()
    {
        Application.Quit();
    }
    public void btnStart()
    {
        // Restores a normal time scale before a scene load or the switch to level selection.
        Time.timeScale = 1f;
        // "levelMax" holds this scene's LevelMax, because PlayerPrefsLoad writes it. With a single
        // level, level 1 is stored and the "Game" scene loads at once; otherwise the level
        // selection panel opens.
        if (PlayerPrefs.GetInt("levelMax") == 1)
        {
            PlayerPrefs.SetInt("levelCurrent", 1);
            TextLoading.SetActive(true);
            Application.LoadLevel("Game");
        }
        else
        {
            PopupMainMenu.SetActive(false); // Становимся на страницу выбора уровней
            PopupLevels.SetActive(true);
        }
    }

    public void btnLevel(int n)
    {
        Debug.Log("<color=yellow><b>Уровень " + n + " загружен</b></color>");
        Time.timeScale = 1f;
        // n is 1-based, matching the LevelNumber values that PlayerPrefsLoad gives the buttons.
        PlayerPrefs.SetInt("levelCurrent", n); // Сохраняем для игры уровень, который надо будет загрузить

        {
            TextLoadingLevel.SetActive(true); // Включили текст "загрузка уровня..."
            Application.LoadLevel("Game");
        }
    }

    
    public void LoadLevelButtons()
    {
        // Button i gets the stars of level i+1; per PlayerPrefsLoad, -1 means locked and 0 means
        // open with no stars. This needs LevelButtons to hold at least LevelMax entries, which
        // PlayerPrefsLoad ensures before calling.
        for (int i = 0; i < LevelMax; i++)
        {
            LevelButtons[i].SetStars(PlayerPrefs.GetInt("levelStars" + (i + 1)));
        }
    }

    // Вкл./выкл. звук
    public void btnSoundOnOff()
    {
        bool mute;
        // The "sound" key holds the sound state: 1 on, 0 off.
        if (PlayerPrefs.GetInt("sound") == 1) // Если звук включен...
        {
            PlayerPrefs.SetInt("sound", 0); // Выключаем
            mute = true;
            ImageSoundButton.sprite = SoundEnabled;
        }
        else // Если звук выключен
        {
            PlayerPrefs.SetInt("sound", 1); // Включаем
            mute = false;
            ImageSoundButton.sprite = SoundDisabled;
        }

        // Looks up the listener by the object name "Main Camera" on every toggle, and enables it
        // only when not muted.
        GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = !mute;
    }

    // Загружаем данные из PlayerPrefs
    public void PlayerPrefsLoad()
    {
        // A one-shot flag: when it is 1, ShowNow is called on the GBNHZshow component of the
        // object with that name, and the flag is cleared so the next load skips it.
        if (PlayerPrefs.GetInt("GBNHZloseinmenu") == 1)
        {
            GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
            PlayerPrefs.SetInt("GBNHZloseinmenu", 0);
        }

        // Overwritten on every load, so btnStart and the unlock loop below compare against this
        // scene's level count.
        PlayerPrefs.SetInt("levelMax", LevelMax);

        if (!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        // A missing "scores" key marks a first run. Besides zero scores it seeds some weapon
        // ownership keys. ShopLoad reads weapon flags as "bMechWeapons0" followed by the index,
        // e.g. index 8 gives "bMechWeapons08".
        if (!PlayerPrefs.HasKey("scores"))
        {
            PlayerPrefs.SetInt("scores", 0);
            PlayerPrefs.SetInt("bMechWeapons00", 1);
            PlayerPrefs.SetInt("bMechWeapons08", 1);
            PlayerPrefs.SetInt("bMechWeapons18", 1);
            PlayerPrefs.SetInt("bMechWeapons28", 1);
            PlayerPrefs.SetInt("currentWeapons1", 1);
        }
        scores = PlayerPrefs.GetInt("scores");
        if (!PlayerPrefs.HasKey("xp"))
        {
            PlayerPrefs.SetInt("xp", 0);
        }
        xp = PlayerPrefs.GetInt("xp");
        if (!PlayerPrefs.HasKey("kills"))
        {
            PlayerPrefs.SetInt("kills", 0);
        }
        kills = PlayerPrefs.GetInt("kills");
        
        if (!PlayerPrefs.HasKey("levelCurrent"))
        {
            PlayerPrefs.SetInt("levelCurrent", 0);
        }

        // Level 1 starts open (0) rather than locked (-1).
        if (!PlayerPrefs.HasKey("levelStars1"))
        {
            PlayerPrefs.SetInt("levelStars1", 0); // Открываем первый уровень 
        }
        // A level with no stored key is seeded as locked. A level with more than 0 stars that
        // isn't the last one unlocks the next level if that level is at -1. Example: levelStars1 =
        // 2 and levelStars2 = -1 give levelStars2 = 0; the loop then reaches level 2 and can
        // continue the chain in the same pass.
        for (int i = 1; i <= LevelMax; i++)
        {
            if (!PlayerPrefs.HasKey("levelStars" + i))
            {
                PlayerPrefs.SetInt("levelStars" + i, -1); // Остальные закрываем
            }
            else
            {
                // Comparing against the stored levelMax keeps the loop from writing a key past the
                // last level.
                if ((PlayerPrefs.GetInt("levelStars" + i) > 0) && (i != PlayerPrefs.GetInt("levelMax")))
                {
                    if (PlayerPrefs.GetInt("levelStars" + (i + 1)) == -1)
                    {
                        PlayerPrefs.SetInt("levelStars" + (i + 1), 0); // Открываем следующий открытый уровень 
                    }
                }
            }
        }

        if (LevelMax != 1) // Есть здесь уровни, а то бывает строю главное меню, а уровней не делал ещё
        {
            LevelButtons = new LevelButton[LevelMax]; // Создаём класс кнопок по размеру
            // The first button is the scene object itself. It keeps the number and label it
            // already has in the scene.
            LevelButtons[0] = LevelButton.GetComponent<LevelButton>(); // Первая кнопка уровня стоит на своём месте

            // Clones are made for levels 2..LevelMax and stored at index i-1, so the array index
            // stays one less than the level number.
            for (int i = 2; i <= LevelMax; i++)
            {
                GameObject LevelButtonN = Instantiate(LevelButton); // Делаем копию этой кнопки
                // Assigning transform.parent keeps the world transform, so the local scale can
                // change under the panel; the scale reset below depends on this line running
                // first.
                LevelButtonN.transform.parent = PanelLevels.transform; // Помещаем в панель с кнопками
                LevelButtonN.name = "btnLevel" + i; // Называем кнопку 
                LevelButtonN.GetComponent<LevelButton>().LevelNumber = i; // Задаём ей номер
                LevelButtonN.GetComponent<LevelButton>().TextLevelNumber.text = i.ToString(); // Выводим во все дочерние кнопки текстовый номер уровня
                LevelButtonN.transform.localScale = new Vector3(1, 1, 1); // Размер кнопки почему-то стал изменяться
                LevelButtons[i - 1] = LevelButtonN.GetComponent<LevelButton>(); // Записываем всё в класс кнопок
            }

            LoadLevelButtons(); // Загружаем все кнопок "звёзд и кол-во" открытых уровней из PlayerPrefs в соответствующие классы
        }
        // Applies the stored sound state to the camera listener at startup.
        CameraAudioListener.enabled = PlayerPrefs.GetInt("sound") == 1;


    }

    // Обновляем экран, с учётом выбранных комбинаций в меню
    private void UpdateMechView()
    {
        // Spawns temporary copies of the equipped body, leg and weapon prefabs. The copy methods
        // move their data onto the existing preview objects, and the temporary copies are then
        // destroyed. The weapon index comes from the "currentWeapons0" key, not the field, so
        // callers must save that key first, as the weapon methods do.
        GameObject goBody = Instantiate(mechBodies[currentBody]);
        GameObject goWeaponL = Instantiate(mechWeapons[PlayerPrefs.GetInt("currentWeapons0")]);
        GameObject goLeg = Instantiate(mechLegs[currentLeg]);
        currentMechLeg.GetComponent<MechLeg>().copyMechLeg(goLeg.GetComponent<MechLeg>());
        currentMechBody.GetComponent<MechBody>().copyMechBody(goBody.GetComponent<MechBody>());
        currentMechWeapons[0].GetComponent<MechWeapon>().copyMechWeapon(goWeaponL.GetComponent<MechWeapon>());
        Destroy(goBody);
        Destroy(goWeaponL);
        Destroy(goLeg);

        // Refreshes the stat readouts from the preview components after the copy.
        textFirstUpg.text = (currentMechBody.GetComponent<MechBody>().healthMax).ToString();
        textSecondUpg.text = (currentMechBody.GetComponent<MechBody>().armorMax).ToString();
        textThridUpg.text = (currentMechLeg.GetComponent<MechLeg>().speed).ToString();
        textFourthUpg.text = (currentMechWeapons[0].GetComponent<MechWeapon>().damage).ToString();
        textFifthUpg.text = (currentMechLeg.GetComponent<MechLeg>().turnSpeedTop*100).ToString();
        textSeventhUpg.text = (currentMechLeg.GetComponent<MechLeg>().turnSpeedLegs*100).ToString();
        textSixthUpg.text = (currentMechWeapons[0].GetComponent<MechWeapon>().range).ToString();
    }
    private void UpdateTankView()
    {
        // The old components are read before their objects are destroyed, so the copy methods can move
        // their stats onto the new prefab instances; Destroy is deferred to the end of the frame,
        // so the references stay readable here.
        MechBody oldB= currentMechBody.GetComponent<MechBody>();
        MechWeapon oldW= currentMechWeapons[0].GetComponent<MechWeapon>();
        MechLeg oldL= currentMechLeg.GetComponent<MechLeg>();
        if (currentMechWeapons[0] != null)
        {
             Destroy(currentMechWeapons[0]);
        }
        if (currentMechBody != null) { 
            Destroy(currentMechBody);
        }
        if (currentMechLeg != null)
        {
            Destroy(currentMechLeg);
        }
       
        // Mount order matters. The leg spawns at mechPlace, the body at the leg's
        // TransformBody.trBody, and the weapon at the body's TransformWeapons.trWeaponR. Each step
        // needs the part spawned before it. All three prefabs come from the same currentTank
        // index, so every prefab array needs an entry there.
        currentMechLeg = Instantiate(mechLegs[currentTank], mechPlace.position, mechPlace.rotation);
        currentMechLeg.transform.parent = mechPlace;
        currentMechLeg.GetComponent<MechLeg>().copyMechLeg(oldL);
        currentMechLeg.SetActive(true);
        trBodyPlace = currentMechLeg.GetComponent<TransformBody>().trBody;
        currentMechBody = Instantiate(mechBodies[currentTank], trBodyPlace.position, trBodyPlace.rotation);
        currentMechBody.transform.parent = trBodyPlace;
        currentMechBody.GetComponent<MechBody>().copyMechBody(oldB);
        currentMechBody.SetActive(true);

        trWeaponPlaces[0] = currentMechBody.GetComponent<TransformWeapons>().trWeaponR;
        currentMechWeapons[0] = Instantiate(mechWeapons[currentTank], trWeaponPlaces[0].position, trWeaponPlaces[0].rotation);
        currentMechWeapons[0].transform.parent = trWeaponPlaces[0];
        // Resets the scale after parenting so the weapon keeps its prefab size under the body
        // mount.
        currentMechWeapons[0].transform.localScale = new Vector3(1, 1, 1);
        currentMechWeapons[0].GetComponent<MechWeapon>().copyMechWeapon(oldW);
        currentMechWeapons[0].SetActive(true);

        textFirstUpg.text = (currentMechBody.GetComponent<MechBody>().healthMax).ToString();
        textSecondUpg.text = (currentMechBody.GetComponent<MechBody>().armorMax).ToString();
        textThridUpg.text = (currentMechLeg.GetComponent<MechLeg>().speed).ToString();
        textFourthUpg.text = (currentMechWeapons[0].GetComponent<MechWeapon>().damage).ToString();
        textFifthUpg.text = (currentMechLeg.GetComponent<MechLeg>().turnSpeedTop * 100).ToString();
        textSeventhUpg.text = (currentMechLeg.GetComponent<MechLeg>().turnSpeedLegs * 100).ToString();
        textSixthUpg.text = (currentMechWeapons[0].GetComponent<MechWeapon>().range).ToString();
    }
    public void ButtonOnlyBuyBody()
    {

        // Buys selectedBody only if it isn't owned and scores cover the cost; example: cost 300
        // with 500 scores leaves 200. It marks the body as owned but doesn't equip it, so
        // currentBody is unchanged.
        if ((bMechBodies[selectedBody]==0)&&(scores >= classMechBodies[selectedBody].cost))
        {
            scores -= classMechBodies[selectedBody].cost;
            PlayerPrefs.SetInt("scores", scores);
            bMechBodies[selectedBody] = 1;
            PlayerPrefs.SetInt("bMechBodies" + selectedBody, bMechBodies[selectedBody]);

            UpdateAllButtonsBodyView();
            UpdateBodyInfo();
            
            UpdateMechView();
            imgButtonBuyBody.gameObject.SetActive(false);

			// Reports the purchase as a key and value event through the singleton's
			// pSetEventKeyVal.
			LANRIDORFlurry.Instance.pSetEventKeyVal ("BuyBody", classMechBodies [selectedBody].bodyName);
// May show an ad, depending on the cooldown and flag in ShowAdsInMag.
ShowAdsInMag();
        }

    }



    /// <summary>
    /// Блокировка BodyButtons в соответствии с LegButtons
    /// </summary>
    public void UpdateBodyButtonsByLegs()
    {
        // Enables every button in gosButtonsBody and hides every object in gosLockBody, whatever
        // currentLeg is; currentLeg is only logged.
        Debug.Log(currentLeg);
        foreach (Image im in gosButtonsBody)
        {
            im.GetComponent<Button>().interactable = true;
        }
        foreach (GameObject go in gosLockBody)
        {
            go.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Блокировка LegButtons в соответствии с BodyButtons
    /// </summary>
    public void UpdateLegsButtonsByBody()
    {
        // Enables every button in gosButtonsLegs and hides every object in gosLockLeg, whatever
        // currentBody is; currentBody is only logged.
        Debug.Log(currentBody);
        foreach (Image im in gosButtonsLegs)
        {
            im.GetComponent<Button>().interactable = true;
        }
        foreach (GameObject go in gosLockLeg)
        {
            go.gameObject.SetActive(false);
        }
    }

    private void LoadName()
    {
        // Leaves the input field unchanged when no name has been saved.
        if (PlayerPrefs.HasKey("mechname"))
        {
            inputField.text = PlayerPrefs.GetString("mechname");
        }
    }

    public void SaveName()
    {
        PlayerPrefs.SetString("mechname", inputField.text);
    }

    public void UpdateBodyInfo()
    {
        // The buy button and price show only for a body that isn't owned, tinted by affordability.
        // Name, health and armour are always shown.
        if (bMechBodies[selectedBody] == 0)
        {
            imgButtonBuyBody.gameObject.SetActive(true);
            if (scores >= classMechBodies[selectedBody].cost)
            {
                imgButtonBuyBody.sprite = spriteGreen;
            }
            else
            {
                imgButtonBuyBody.sprite = spriteRed;
            }
            textBodyCost.text = classMechBodies[selectedBody].cost.ToString();
        }
        else
        {
            imgButtonBuyBody.gameObject.SetActive(false);
            textBodyCost.text = string.Empty;
        }

        textBodyName.text = classMechBodies[selectedBody].bodyName;
        textBodyHealth.text = "HEALTH  : " + classMechBodies[selectedBody].healthMax;
        textBodyArmor.text = "ARMOUR  : " + classMechBodies[selectedBody].armorMax;
    }

    public InputField inputField;

    public void CheckName()
    {
        // An empty or whitespace-only name is replaced by "Tank" and a random number. The int
        // overload of Random.Range excludes its upper bound, giving 1000..9998. The new name is
        // then saved.
        if (inputField.text.Trim() == string.Empty)
        {
            inputField.text = "Tank" + Random.Range(1000, 9999).ToString();
            SaveName();
        }
        // Saves the equipped indices. The weapon index is written under "currentWeapons1", while
        // UpdateMechView and ShopLoad read "currentWeapons0".
        PlayerPrefs.SetInt("currentLeg", currentLeg);
        PlayerPrefs.SetInt("currentBody", currentBody);
        PlayerPrefs.SetInt("currentWeapons1", currentWeapons);
        PlayerPrefs.SetInt("currentTank", currentTank);

    }

    /// <summary>
    /// Действие кнопки BUY Body / EQUIP BODY
    /// </summary>
    /// <param name="n"></param>
    public void ButtonBuyBody(int n)
    {
        // The info panel always switches to body n, even when it isn't owned. Only an owned body
        // is equipped.
        selectedBody = n;

        if (bMechBodies[n] != 0) // Если уже куплено, то экипируем
        {
            imgCurrentBody.sprite = classMechBodies[n].sprite;
            currentBody = n;
            PlayerPrefs.SetInt("currentBody", currentBody);
            // currentBody must be set before this call, so the yellow tint moves to the newly
            // equipped body.
            UpdateAllButtonsBodyView();

            UpdateMechView();
            ShowAdsInMag();
        }

        UpdateBodyInfo();
    }

    private void UpdateButtonBodyView(int n)
    {
		if (bMechBodies [n] == 0) {
			buttonsShopBodyImage [n].color = colorShopButtonClosed;
		} else {
			buttonsShopBodyImage [n].color = colorShopButtonOpened;
		}
		// Re-tints the equipped body on every call, so after the full loop it stays yellow
		// whatever its ownership tint.
		buttonsShopBodyImage [currentBody].color = colorShopButtonSelected;
    }
    private void UpdateAllButtonsBodyView()
    {
        // Loops over mechBodies.Length, so buttonsShopBodyImage needs at least that many entries.
        for (int i = 0; i < mechBodies.Length; i++)
        {
            UpdateButtonBodyView(i);
        }
    }
	/// <summary>
	/// buyOnly or buyAndEquip
	/// </summary>
    public void ButtonOnlyBuyLeg()
    {

        // Same rules as ButtonOnlyBuyBody: the leg is bought only if it isn't owned and is
        // affordable, and it isn't equipped.
        if ((bMechLegs[selectedLeg] == 0) && (scores >= classMechLegs[selectedLeg].cost))
        {
            scores -= classMechLegs[selectedLeg].cost;
            PlayerPrefs.SetInt("scores", scores);
            bMechLegs[selectedLeg] = 1;
            PlayerPrefs.SetInt("bMechLegs" + selectedLeg, bMechLegs[selectedLeg]);

            UpdateAllButtonsLegView();
            UpdateLegInfo();
            imgButtonBuyLeg.gameObject.SetActive(false);
           
            UpdateMechView();
			LANRIDORFlurry.Instance.pSetEventKeyVal ("BuyLeg", classMechLegs [selectedLeg].nameLeg);
ShowAdsInMag();
        }
    }


    public void UpdateLegInfo()
    {
        // Buy button and price show only when the leg isn't owned. Turn speeds are shown ×100;
        // e.g. 0.05 displays as 5. The text labelled tower gets turnSpeedTop, and the one labelled
        // body gets turnSpeedLegs.
        if (bMechLegs[selectedLeg] == 0)
        {
            imgButtonBuyLeg.gameObject.SetActive(true);
            if (scores >= classMechLegs[selectedLeg].cost)
            {
                imgButtonBuyLeg.sprite = spriteGreen;
            }
            else
            {
                imgButtonBuyLeg.sprite = spriteRed;
            }
            textLegCost.text = classMechLegs[selectedLeg].cost.ToString();
        }
        else
        {
            imgButtonBuyLeg.gameObject.SetActive(false);
            textLegCost.text = string.Empty;
        }

        textLegName.text = classMechLegs[selectedLeg].nameLeg;
        textLegSpeed.text = "SPEED  : " + classMechLegs[selectedLeg].speed.ToString();
        textLegRotationSpeed.text = "ROTATION TOWER SPEED  : " + (100f* classMechLegs[selectedLeg].turnSpeedTop).ToString();
        textTowerRotationSpeed.text = "ROTATION BODY SPEED  : " + (100f*classMechLegs[selectedLeg].turnSpeedLegs).ToString();
    }
    /// <summary>
    /// press button open only
    /// </summary>
    /// <param name="n"></param>
    public void ButtonBuyLeg(int n)
    {
        // As with bodies, the info panel follows n, and only an owned leg is equipped and saved.
        selectedLeg = n;
        if (bMechLegs[n] != 0) // Если уже куплено, то экипируем
        {
            imgCurrentLeg.sprite = classMechLegs[n].sprite;
            currentLeg = n;
            PlayerPrefs.SetInt("currentLeg", currentLeg);

            UpdateAllButtonsLegView();
            UpdateMechView();
            ShowAdsInMag();
        }

        UpdateLegInfo();
    }

    private void UpdateButtonLegView(int n)
    {
        if (bMechLegs[n] == 0)
        {
            buttonsShopLegsImage[n].color = colorShopButtonClosed;
        }
        else
        {
            buttonsShopLegsImage[n].color = colorShopButtonOpened;
        }
        // The equipped leg is re-tinted last, so it stays yellow.
        buttonsShopLegsImage[currentLeg].color = colorShopButtonSelected;
    }
    private void UpdateAllButtonsLegView()
    {
        for (int i = 0; i < mechLegs.Length; i++)
        {
            UpdateButtonLegView(i);
        }
    }

    public void ButtonBuyTank()
    {



        // The price is the index times 500: tank 0 is free, and tank 3 costs 1500.
        if ((bTanks[currentTank] == 0) && (scores >= currentTank * 500))
        {
            scores -= currentTank * 500;
            PlayerPrefs.SetInt("scores", scores);
            bTanks[currentTank] = 1;
            // The value written is the index itself. Since ShopLoad treats any nonzero value as
            // owned, indices above 0 read back as owned.
            PlayerPrefs.SetInt("bTanks" + currentTank, currentTank);
            LANRIDORFlurry.Instance.pSetEventKeyVal("BuyTank", currentTank.ToString());
            ShowAdsInMag();
        }
    }

    public void SetWeaponSlot(int n)
    {
        currentWeaponsSlot = n;
        // Recolours the weapon buttons for the chosen slot.
        UpdateAllButtonsWeaponView();
    }

    public void ButtonOnlyBuyWeapon()
    {
        switch (currentWeaponsSlot)
        {
            case 1: 
                {

                    // Unlike bodies and legs, buying a weapon also equips it. It sets the sprite
                    // and saves the index under "currentWeapons0" (slot 1 minus 1), which
                    // UpdateMechView then reads.
                    if ((bMechWeapons0[currentWeapons] == 0) && (scores >= classMechWeapons[currentWeapons].cost))
                    {
                        scores -= classMechWeapons[currentWeapons].cost;
                        PlayerPrefs.SetInt("scores", scores);
                        bMechWeapons0[currentWeapons] = 1;
                        PlayerPrefs.SetInt("bMechWeapons0" + currentWeapons, bMechWeapons0[currentWeapons]);

                        imgCurrentWeapons.sprite = classMechWeapons[currentWeapons].sprite;
                        PlayerPrefs.SetInt("currentWeapons" + (currentWeaponsSlot - 1), currentWeapons);
                        
                        UpdateAllButtonsWeaponView();
                        UpdateWeaponInfo();
                        imgButtonBuyWeapon.gameObject.SetActive(false);
                       
                        UpdateMechView();
						LANRIDORFlurry.Instance.pSetEventKeyVal ("BuyWeapon", classMechWeapons [currentWeapons].weaponName);
ShowAdsInMag();
                    }
                    break;
                }
        }
    }
    public void ButtonBuyWeapon(int n)
    {
        Debug.Log("ButtonBuyWeapon: " + n + "  CurrSlot: " + (currentWeaponsSlot - 1));
        // currentWeapons acts as both the selected and the equipped weapon index, so it changes
        // here even when weapon n isn't owned. Only an owned weapon updates the saved key and the
        // preview.
        currentWeapons = n;

        switch (currentWeaponsSlot)
        {
            case 1:
                {

                    if (bMechWeapons0[n] != 0) // Если уже куплено, то экипируем
                    {
                        imgCurrentWeapons.sprite = classMechWeapons[n].sprite;
                        currentWeapons = n;
                        PlayerPrefs.SetInt("currentWeapons" + (currentWeaponsSlot - 1), currentWeapons);

                        UpdateAllButtonsWeaponView();
                        UpdateMechView();
ShowAdsInMag();
                    }
                    break;
                }
        }
        // Runs for owned and unowned weapons alike, so the panel and highlight always follow n.
        UpdateWeaponInfo();
        UpdateAllButtonsWeaponView();
    }

    public void UpdateWeaponInfo()
    {
        switch (currentWeaponsSlot)
        {
            case 1:
                {
                    // Ownership and the buy button are handled only for slot 1. The name and stats
                    // below are filled for any slot.
                    if (bMechWeapons0[currentWeapons] == 0)
                    {
                        imgButtonBuyWeapon.gameObject.SetActive(true);
                        if (scores >= classMechWeapons[currentWeapons].cost)
                        {
                            imgButtonBuyWeapon.sprite = spriteGreen;
                        }
                        else
                        {
                            imgButtonBuyWeapon.sprite = spriteRed;
                        }
                        textWeaponCost.text = classMechWeapons[currentWeapons].cost.ToString();
                    }
                    else
                    {
                        imgButtonBuyWeapon.gameObject.SetActive(false);
                        textWeaponCost.text = string.Empty;
                    }
                    break;
                }
        }

        textWeaponName.text = classMechWeapons[currentWeapons].weaponName;
        // A weapon named "None" shows dashes instead of stats.
        if (textWeaponName.text != "None")
        {
            textWeaponDamage.text = "Damage  : " + classMechWeapons[currentWeapons].damage;
            textWeaponRange.text = "Range  : " + classMechWeapons[currentWeapons].range;
            // Rounds the rearm time to whole seconds.
            textWeaponRechSpeed.text = "Rearm Speed  : " + Mathf.Round(classMechWeapons[currentWeapons].fireRechargingTimer) + " SEC";
            // Shows 10/fireTimer rounded and divided by 10; example: fireTimer 0.3 gives 33.3,
            // which rounds to 33 and shows 3.3. A zero fireTimer would divide by zero.
            textWeaponSpeed.text = "Bullet Speed  : " + Mathf.Round(10f / classMechWeapons[currentWeapons].fireTimer) / 10f + " PER SEC";
        }
        else
        {
            textWeaponDamage.text = "-";
            textWeaponRange.text = "-";
            textWeaponRechSpeed.text = "-";
            textWeaponSpeed.text = "-";
        }
    }

    private void UpdateButtonWeaponView(int n)
    {
        switch (currentWeaponsSlot)
        {
            case 1:
                {
                    // Only slot 1 has ownership data; for other slots the colours are left as they
                    // are.
                    if (bMechWeapons0[n] == 0)
                    {
                        buttonsShopWeaponsImage[n].color = colorShopButtonClosed;
                    }
                    else
                    {
                        buttonsShopWeaponsImage[n].color = colorShopButtonOpened;
                    }
                    break;
                }
        }
    }
    public void UpdateAllButtonsWeaponView()
    {
        for (int i = 0; i < mechWeapons.Length; i++)
        {
            UpdateButtonWeaponView(i);
        }
        // The chosen weapon gets a near-black tint if it isn't owned, or yellow if it is. This
        // overrides the grey or white set by the loop.
        switch (currentWeaponsSlot)
        {
            case 1:
                {
                    if (bMechWeapons0[currentWeapons] == 0)
                    {
                        buttonsShopWeaponsImage[currentWeapons].color = new Color(0.1f, 0.1f, 0f, 1f);
                    }
                    else
                    {
                        buttonsShopWeaponsImage[currentWeapons].color = colorShopButtonSelected;
                    }
                    break;
                }
        }
    }


    public void ShopLoad()
    {
        // The flag arrays match the prefab array lengths, except that bTanks is sized by
        // mechWeapons.Length.
        bMechBodies = new int[mechBodies.Length];
        bMechLegs = new int[mechLegs.Length];
        bMechWeapons0 = new int[mechWeapons.Length];
        bTanks = new int[mechWeapons.Length];

        // Body, leg and tank 0 are always owned, and weapon 0 is forced to at least 1.
        PlayerPrefs.SetInt("bMechBodies0", 1);
        PlayerPrefs.SetInt("bMechLegs0", 1);
        PlayerPrefs.SetInt("bTanks0", 1);

        if (!PlayerPrefs.HasKey("bMechWeapons00"))
        {
            PlayerPrefs.SetInt("bMechWeapons00", 1);

        }
        else if (PlayerPrefs.GetInt("bMechWeapons00") < 1)
        {
            PlayerPrefs.SetInt("bMechWeapons00", 1);
        }
        // Each flag is read, or defaults to 0, and written back, so every index has a key after
        // the first load.
        for (int i = 0; i < bMechBodies.Length; i++)
        {
            bMechBodies[i] = (PlayerPrefs.HasKey("bMechBodies" + i)) ? PlayerPrefs.GetInt("bMechBodies" + i) : 0;
            PlayerPrefs.SetInt("bMechBodies" + i, bMechBodies[i]);
        }
        for (int i = 0; i < bMechLegs.Length; i++)
        {
            bMechLegs[i] = (PlayerPrefs.HasKey("bMechLegs" + i)) ? PlayerPrefs.GetInt("bMechLegs" + i) : 0;
            PlayerPrefs.SetInt("bMechLegs" + i, bMechLegs[i]);
        }
        for (int i = 0; i < bMechWeapons0.Length; i++)
        {
            bMechWeapons0[i] = (PlayerPrefs.HasKey("bMechWeapons0" + i)) ? PlayerPrefs.GetInt("bMechWeapons0" + i) : 0;
            PlayerPrefs.SetInt("bMechWeapons0" + i, bMechWeapons0[i]);
        }
        for (int i = 0; i < bTanks.Length; i++)
        {
            bTanks[i] = (PlayerPrefs.HasKey("bTanks" + i)) ? PlayerPrefs.GetInt("bTanks" + i) : 0;
            PlayerPrefs.SetInt("bTanks" + i, bTanks[i]);
        }

        currentBody = (PlayerPrefs.HasKey("currentBody")) ? PlayerPrefs.GetInt("currentBody") : 0;
        currentLeg = (PlayerPrefs.HasKey("currentLeg")) ? PlayerPrefs.GetInt("currentLeg") : 0;
        // The equipped weapon is read from the slot-0 key that the buy and equip methods write.
        currentWeapons = (PlayerPrefs.HasKey("currentWeapons0")) ? PlayerPrefs.GetInt("currentWeapons0") : 0;
        currentTank = (PlayerPrefs.HasKey("currentTank")) ? PlayerPrefs.GetInt("currentTank") : 0;

        // Component arrays are built from the prefabs. The button image arrays below index them,
        // so no image array may be longer than its prefab array.
        classMechLegs = new MechLeg[mechLegs.Length];
        for (int i = 0; i < classMechLegs.Length; i++)
        {
            classMechLegs[i] = mechLegs[i].GetComponent<MechLeg>();
        }

        classMechBodies = new MechBody[mechBodies.Length];
        for (int i = 0; i < classMechBodies.Length; i++)
        {
            classMechBodies[i] = mechBodies[i].GetComponent<MechBody>();
        }

        classMechWeapons = new MechWeapon[mechWeapons.Length];
        for (int i = 0; i < classMechWeapons.Length; i++)
        {
            classMechWeapons[i] = mechWeapons[i].GetComponent<MechWeapon>();
        }

        for (int i = 0; i < buttonsShopLegsImage.Length; i++)
        {
            buttonsShopLegsImage[i].sprite = classMechLegs[i].sprite;
        }
        for (int i = 0; i < buttonsShopBodyImage.Length; i++)
        {
            buttonsShopBodyImage[i].sprite = classMechBodies[i].sprite;
        }

        for (int i = 0; i < buttonsShopWeaponsImage.Length; i++)
        {
            buttonsShopWeaponsImage[i].sprite = classMechWeapons[i].sprite;
        }

        UpdateAllButtonsBodyView();
        UpdateAllButtonsLegView();
        // Sets the slot to 1 before any weapon view or info runs, since only slot 1 is handled.
        SetWeaponSlot(1);

        // UpdateMechView copies stats into the existing preview objects. UpdateTankView then
        // rebuilds those objects from the currentTank prefabs and copies the previous components'
        // stats onto them.
        UpdateMechView();
        UpdateTankView();

        imgCurrentLeg.sprite = classMechLegs[currentLeg].sprite;
        imgCurrentBody.sprite = classMechBodies[currentBody].sprite;
        imgCurrentWeapons.sprite = classMechWeapons[currentWeapons].sprite;

        // The info panels start on the equipped parts.
        selectedBody = currentBody;
        selectedLeg = currentLeg;

        UpdateBodyInfo();
        UpdateLegInfo();
        UpdateWeaponInfo();
    }

    public float timerLockButtons = 0f;

    public GameObject[] gosLockBody;
    public GameObject[] gosLockLeg;
    public Image[] gosButtonsBody;
    public Image[] gosButtonsLegs;

    public void SetMode(int n)
    {
        // Stores the mode under "gameMode" and reports it as an event.
        PlayerPrefs.SetInt("gameMode", n);
		LANRIDORFlurry.Instance.pSetEventKeyVal ("Play GameMode", n.ToString());
    }

    void Awake()
    {
        timerAds = 0;
        // Resets the "GBNHZ" key, then runs the loaders in order: PlayerPrefs data and level
        // buttons first, then the shop using the loaded scores, then the saved name.
        PlayerPrefs.SetInt("GBNHZ", 0);
        PlayerPrefsLoad();
        ShopLoad();
        LoadName();
    }

    public void ShowAdsInMag()
    {
        // Acts only when the cooldown is 0, and toggles "GBNHZshop" each time. With the flag at 0
        // an ad is shown, the flag becomes 1 and a 30-second cooldown starts. The next eligible
        // call only resets the flag to 0, so ads appear on every other eligible call.
        if (timerAds == 0)
        {
            if (PlayerPrefs.GetInt("GBNHZshop") == 0)
            {
                PlayerPrefs.SetInt("GBNHZshop", 1);
                GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
                timerAds = 30;
            }
            else
            {
                PlayerPrefs.SetInt("GBNHZshop", 0);
            }
        }

    }

    public void Arrow(int i)
    {
        // A step that would leave 0..bMechBodies.Length-1 is ignored, but the preview is rebuilt
        // either way.
        if ((currentTank + i < bMechBodies.Length) && (currentTank + i >= 0))
            currentTank += i;
        UpdateTankView();
    }
    void Update()
    {
        if (needToChangePos)
        {
            // Lerping by deltaTime covers a fraction of the remaining distance each frame. The
            // move slows as it nears the target and ends once it is closer than 0.2.
            CameraMain.transform.position = Vector3.Lerp(CameraMain.transform.position, cameraPos[pos].transform.position,Time.deltaTime);
            if ((CameraMain.transform.position - cameraPos[pos].transform.position).magnitude < 0.2f)
            {
                needToChangePos = false;
            }
        }
        // Checked every frame, so the buy and play buttons follow currentTank changes and
        // purchases without an explicit refresh. The price text uses the same index × 500 as
        // ButtonBuyTank.
        if (bTanks[currentTank] == 0)
        {
            btnBuyTank.gameObject.SetActive(true);
            btnBuyTank.GetComponentInChildren<Text>().text = "BUY FOR " + (currentTank*500) ;
            btnPlay.gameObject.SetActive(false);
        }
        else
        {
            btnBuyTank.gameObject.SetActive(false);
            btnPlay.gameObject.SetActive(true);
        }
        // Unscaled, so it keeps running when timeScale is 0.
        ftimer += Time.unscaledDeltaTime;
        if (timerAds > 0)
        {
            // Counts down with scaled time, so the cooldown stops while timeScale is 0, and it is
            // clamped to exactly 0 so ShowAdsInMag's equality check can pass.
            timerAds -= Time.deltaTime;
            if (timerAds <= 0)
            {
                timerAds = 0;
            }
        }

    }
}
