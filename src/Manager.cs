/*
 * Runs a Unity game scene with sprite menus, characters whose thought bubbles open when they are
 * clicked, a click count for objects inside the open bubble, and a run through groups of
 * characters called days, with a bus animation between days. Update is the hub. When nextDay is
 * set, it starts BusDrive, which scores the finished day, swaps the group in DropCharacters and
 * then lets input resume. Otherwise it sends input to CharacterSelect, BubbleSelect, GhostMovement
 * and MenuSelect, gated by the bubble flags that GrowBubble and ShrineBubble set and clear.
 * Progress is kept as JSON through Save and Load. A time-attack mode plays shuffled groups against
 * a countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System;

using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// Expects an AudioSource on the same GameObject, because the music volume is set through
/// GetComponent&lt;AudioSource&gt;() in ChangeSoundsValue and in the music toggle.
/// </summary>
public class Manager : MonoBehaviour {

    /// <summary>
    /// Each sound field is a prefab, and the code plays a sound by instantiating that prefab at the
    /// origin.
    /// </summary>
    [Header("Sounds")]
    public GameObject GoodSound;
    public GameObject BadSound;
    /// <summary>
    /// Start copies the instance fields into these statics, so they hold values only after Start
    /// has run.
    /// </summary>
    public static GameObject BadSoundGlobal;
    public static GameObject GoodSoundGlobal = null;
    public GameObject ZoomSound;
    public GameObject DezoomSound;
    public GameObject MenuClickSound;
    public GameObject MenuBackSound;
    public GameObject BubbleSound01;
    public GameObject BubbleSound02;
    public GameObject BubbleSound03;
    public GameObject ProblemSolvedSound;
    public GameObject BusSound;

    [Header("Menu")]
    public GameObject TimerText;
    /// <summary>
    /// When Play is pressed, it shows the best time-attack score held in TimeScore.
    /// </summary>
    public Text ScoreText;
    /// <summary>
    /// Holds the best time-attack score. Save writes it and Load restores it, and DropCharacters
    /// raises it only when a finished run beats it.
    /// </summary>
    private int TimeScore = 0;
    /// <summary>
    /// Holds the score of the time-attack run in progress. It is reset when a run starts and again
    /// after DropCharacters compares it with TimeScore.
    /// </summary>
    private int currentTimeScore = 0;

    /// <summary>
    /// Holds an index into SoundValues, which ChangeSoundsValue clamps to [0, SoundValues.Length -
    /// 1]. The applied volume is MaxVolumeValue * index / (Length - 1), so with 6 sprites an index
    /// of 5 gives the full MaxVolumeValue.
    /// </summary>
    public int LastVolumeValue = 5;
    public float MaxVolumeValue = 1;
    public int LastMusicValue = 5;
    public float MaxMusicValue = 0.2f;
    /// <summary>
    /// Sets the seconds on the countdown when time attack starts. AttackTimerAdd is added in
    /// BusDrive for each day solved during the run.
    /// </summary>
    public int AttackTimermax = 10;
    public int AttackTimerAdd = 5;
    /// <summary>
    /// While this is true, TimeManagement does not count down. BusDrive and the option menu set it,
    /// and it starts true so the timer holds until the first bus trip ends.
    /// </summary>
    private bool TimeSuspended = true;

    /// <summary>
    /// Sets the points a time-attack day earns at the gold, silver or bronze click tier.
    /// BronzeScore also scales the bonus for time left over at the end.
    /// </summary>
    public int GoldScore = 2000;
    public int SilverScore = 1000;
    public int BronzeScore = 500;

    /// <summary>
    /// Button i sets dayCount to i, and DropCharacters then raises dayCount by one, so button i
    /// loads group i + 1 and shows the stars of levelStars[i + 1].
    /// </summary>
    public GameObject[] LevelButtons;
    public GameObject[] Stars;
    public GameObject mainMenu;
    public GameObject levelMenu;
    public GameObject optionMenu;
    public GameObject creditMenu;
    public GameObject endMenu;
    public GameObject supportMenu;
    public GameObject socialMenu;
    public GameObject ReturnLevelButton;
    public GameObject OptionButton;
    public GameObject ReturnOptionButton;
    public Sprite VolumeOn;
    public Sprite VolumeOff;
    public Sprite MusicOn;
    public Sprite MusicOff;
    public GameObject VolumeButton;
    public GameObject VolumeLess;
    public GameObject VolumeMore;
    public GameObject VolumeValue;
    public GameObject MusicButton;
    public GameObject MusicLess;
    public GameObject MusicMore;
    public GameObject MusicValue;
    public Sprite[] SoundValues;

    public GameObject MenuButton;
    public GameObject HelpButton;
    public GameObject TwitterButton;
    public GameObject AndroidButton;
    public GameObject PatreonButton;
    public GameObject PlayButton;
    public GameObject CreditButton;
    public GameObject ExitButton;
    public GameObject ReturnButton;
    public GameObject TimeAttackButton;
    public GameObject RestartButton;
    /// <summary>
    /// Set for day changes that come from the menu, the Space key or the timer running out, so
    /// BusDrive skips the solved sound and all scoring for that trip.
    /// </summary>
    private bool fromMenu = false;
    private bool timeAttack = false;
    /// <summary>
    /// Holds the seconds left in time attack, as a float that counts down by Time.deltaTime.
    /// </summary>
    private float AttackTimer;

    [Header("Game")]
    public Sprite[] levelStarSprites;
    /// <summary>
    /// Stores stars per day, indexed by dayCount, with values 0 to 3 used as indices into
    /// levelStarSprites. StarManagement only ever raises an entry, and Save persists the whole
    /// array.
    /// </summary>
    public int[] levelStars;
    /// <summary>
    /// Hold the click thresholds: a clickCount at or below levelGold is gold, at or below
    /// levelSilver is silver, and anything above is bronze.
    /// </summary>
    public static int levelGold;
    public static int levelSilver;

    /// <summary>
    /// clickCount is static so objects inside bubbles can be counted from elsewhere. It resets
    /// when each level starts.
    /// </summary>
    public static int clickCount;
    /// <summary>
    /// Holds the day groups in order. DropCharacters increments dayCount before it instantiates, so
    /// index 0 is never instantiated there, and dayCount 0 stands for being in the menu.
    /// </summary>
    public GameObject[] charGroups;
    /// <summary>
    /// Gives the group order used in time attack. MenuSelect fills it with a shuffled copy of
    /// charGroups.
    /// </summary>
    public GameObject[] randomLevels;
    public GameObject ClickEffect;
    /// <summary>
    /// Is static so that any code can request a bus trip. Update consumes it once and waitForBus
    /// blocks a second start.
    /// </summary>
    public static bool nextDay;
    /// <summary>
    /// Stays true from the start of BusDrive until the group is swapped, and all gameplay and menu
    /// input in Update is skipped while it is set.
    /// </summary>
    private bool waitForBus;

    /// <summary>
    /// Holds the furthest day reached. Level buttons below it are unlocked, and time attack becomes
    /// available once it reaches charGroups.Length - 1.
    /// </summary>
    private int maxDayCount;
    private int dayCount;

    public GameObject Bubble;
    public GameObject[] Circles;

    public GameObject Ghost;
    public static GameObject globalGhost;
    /// <summary>
    /// Gives the position the ghost moves toward while the bubble grows. LastGhostPos stores where
    /// it was so ShrineBubble can move it back.
    /// </summary>
    public Vector3 CornerGhostPos;
    private Vector3 LastGhostPos;
    public Color GhostNormalColor;
    public Color GhostBubbleColor;

    public GameObject Bus;
    private Animator busAnim;

    /// <summary>
    /// OpenBubble is set when the click is released over a character and asks Update to grow the
    /// bubble. inBubble becomes true once growth finishes and switches input from character picking
    /// to BubbleSelect.
    /// </summary>
    private bool OpenBubble;
    private bool inBubble;

    /// <summary>
    /// Holds the highlighted character whose bubble is shown. It is null when no character is
    /// selected, and ShrineBubble reads its children.
    /// </summary>
    private GameObject current_char;
    private GameObject current_menu;

    private BannerView bannerView;

    private GameObject current_object;
    /// <summary>
    /// Holds how long the current press has been held. In BubbleSelect, a release over empty space
    /// closes the bubble only when the press lasted at most clickTimeMax seconds.
    /// </summary>
    private float clickTime;
    /// <summary>
    /// Sets the horizontal dead zone in GhostMovement. Inside this distance from the pointer the
    /// ghost stops moving.
    /// </summary>
    public float stopDistance = 0.3f;
    public float clickTimeMax = 0.5f;

    /// <summary>
    /// While either flag is set, a bubble animation is running, so Update blocks selection and
    /// ghost movement and each coroutine refuses to start while the other runs.
    /// </summary>
    private bool isGrowing;
    private bool isShrinking;

    /// <summary>
    /// Holds the instance of the current day's group. DropCharacters and the menu button destroy it
    /// before the scene moves on.
    /// </summary>
    private GameObject current_group;

	// Use this for initialization
	void Start () {
        // The banner must exist before any BusDrive runs, because BusDrive shows it and then
        // destroys and recreates it.
        RequestBanner();
        Debug.Log(Application.persistentDataPath);

        // The sound settings are applied here from the inspector values. Save and Load do not
        // include them.
        VolumeValue.GetComponent<SpriteRenderer>().sprite = SoundValues[LastVolumeValue];
        MusicValue.GetComponent<SpriteRenderer>().sprite = SoundValues[LastMusicValue];
        ChangeSoundsValue();

        GoodSoundGlobal = GoodSound;
        BadSoundGlobal = BadSound;
        globalGhost = Ghost;

        HelpButton.SetActive(false);
        busAnim = Bus.GetComponent<Animator>();
        Bubble.SetActive(false);
        OpenBubble = false;
        nextDay = false;
        waitForBus = false;

        isGrowing = false;
        isShrinking = false;

        // Places the third circle at its collapsed offset and scale next to the bubble, which are
        // the same values ShrineBubble shrinks back to.
        Circles[2].transform.position = Bubble.transform.position + new Vector3(0.142f, 0.086f, 0f);
        Circles[2].transform.localScale = new Vector3(0.5f, 0.25f, 1f);

        dayCount = 0;
        maxDayCount = dayCount;
        clickCount = 0;

        fromMenu = false;
        timeAttack = false;

        LastGhostPos = Ghost.transform.position;

        TimerText.SetActive(false);

        randomLevels = charGroups;
        for(int i = 0; i < charGroups.Length - 1 ;i++)
        {
            randomLevels[i] = charGroups[i];
        }

        AttackTimer = 0;
        TimeSuspended = true;

        TimeScore = 0;
        currentTimeScore = 0;

        // On first run this writes a save holding day 0, score 0 and the inspector levelStars, so
        // Load below has a file to read.
        if (!File.Exists(Application.persistentDataPath + "/save.dat")) {
            maxDayCount = 0;
            TimeScore = 0;
            Save();
        }

        Load();
    }
	
	// Update is called once per frame
	void Update () {
        // nextDay is handled only when no bus trip is running. It is cleared at once, and
        // waitForBus stays set until BusDrive releases it.
        if (nextDay) {
            if (!waitForBus) {
                if(!fromMenu) {
                    // The solved sound plays only for days finished in play, not for day changes
                    // started from the menu, the Space key or the timer.
                    Instantiate(ProblemSolvedSound, Vector3.zero, Quaternion.identity);
                }
                StartCoroutine(BusDrive());
                waitForBus = true;
                nextDay = false;
            }
        } else {
            if (!waitForBus) {
                // Once a release has asked for the bubble to open, input pauses until BubblePop
                // has shown the third circle. Clearing OpenBubble makes sure only one GrowBubble
                // starts.
                if (!OpenBubble) {
                    if (!inBubble && !isShrinking && !isGrowing) {
                        CharacterSelect();
                    }
                    if (!isShrinking && !isGrowing) {
                        if (inBubble) {
                            BubbleSelect();
                        }
                    }
                    if (!inBubble && !isShrinking && !isGrowing) {
                        GhostMovement();
                    }
                    MenuSelect();

                    if (timeAttack) {
                        TimeManagement();
                    }
                    Debug.Log(currentTimeScore);

                } else {
                    if (Circles[2].activeSelf) {
                        OpenBubble = false;
                        StartCoroutine(GrowBubble());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the rounded seconds as at least two digits: 7.6 rounds to 8 and shows "08", while 12.4
    /// shows "12".
    /// </summary>
    void TimeManagement() {
        if(Mathf.RoundToInt(AttackTimer) >= 10) {
            TimerText.GetComponent<Text>().text = Mathf.RoundToInt(AttackTimer).ToString();
        } else {
            TimerText.GetComponent<Text>().text = "0" + Mathf.RoundToInt(AttackTimer).ToString();
        }

        if (!TimeSuspended) {
            AttackTimer -= Time.deltaTime;
        }

        // Putting dayCount on the last index makes the check in DropCharacters (dayCount + 1 <
        // Length) fail, so the run ends with the end menu. fromMenu keeps that trip from being
        // scored.
        if(AttackTimer <= 0 ) {
            dayCount = randomLevels.Length - 1;
            fromMenu = true;
            nextDay = true;
        }
    }

    /// <summary>
    /// Moves the ghost on x only. Lerp with Time.deltaTime covers a fraction of the gap each frame:
    /// at 60 fps with a gap of 3, it moves about 0.05.
    /// </summary>
    void GhostMovement() {
        if (Input.GetButton("Click")) {
            Vector3 MousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0,0,1));
            float resultX = Mathf.Lerp(Ghost.transform.position.x, MousePos.x, Time.deltaTime);
            if (Mathf.Abs(Ghost.transform.position.x - MousePos.x) > stopDistance) {
                Ghost.transform.position = new Vector3(resultX, Ghost.transform.position.y, Ghost.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Raycasts 10 units from the pointer. Pressing over a character selects it, tints it grey and
    /// pops its bubble, and pressing over another character moves the bubble there. Moving off
    /// characters clears the selection.
    /// </summary>
    void CharacterSelect() {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 10f)) {
            if (hit.collider.gameObject.CompareTag("Character")) {
                if(current_char) {
                    if(current_char != hit.collider.gameObject) {
                        if (Input.GetButton("Click")) {
                            Bubble.SetActive(false);
                            current_char.GetComponent<SpriteRenderer>().color = Color.white;

                            current_char = hit.collider.gameObject;

                            current_char.GetComponent<SpriteRenderer>().color = new Color(0.8f, 0.8f, 0.8f);
                            // The bubble sits just right of the character, as on the first pick.
                            Bubble.transform.position = new Vector3(current_char.transform.position.x + 0.02f, Bubble.transform.position.y, Bubble.transform.position.z);
                            Bubble.SetActive(true);
                            StartCoroutine(BubblePop());
                        }
                    }
                } else {
                    if (Input.GetButton("Click")) {
                        current_char = hit.collider.gameObject;
                        current_char.GetComponent<SpriteRenderer>().color = new Color(0.8f, 0.8f, 0.8f);
                        Bubble.transform.position = new Vector3(current_char.transform.position.x + 0.02f, Bubble.transform.position.y, Bubble.transform.position.z);
                        Bubble.SetActive(true);
                        StartCoroutine(BubblePop());
                    } 
                }

                // Releasing over the selected character restores its color and asks Update to open
                // the bubble.
                if (Input.GetButtonUp("Click")) {
                    current_char.GetComponent<SpriteRenderer>().color = Color.white;
                    OpenBubble = true;
                }
            } else {
                if (current_char) {
                    Bubble.SetActive(false);
                    current_char.GetComponent<SpriteRenderer>().color = Color.white;
                    current_char = null;
                }
            }
        } else {
            if (current_char) {
                Bubble.SetActive(false);
                current_char.GetComponent<SpriteRenderer>().color = Color.white;
                current_char = null;
            }
        }
    }

    /// <summary>
    /// Space jumps to day 0 as a menu start, so DropCharacters loads group 1 without any scoring.
    /// </summary>
    void MenuSelect() {
        if(Input.GetKeyDown(KeyCode.Space)) {
            dayCount = 0;
            fromMenu = true;
            nextDay = true;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 10f)) {
            // Only objects tagged "Menu" react, which is why locked level buttons are set to
            // "Untagged". The branches below are separate ifs, and each one compares against the
            // single object that was hit.
            if (hit.collider.gameObject.CompareTag("Menu")) {
                current_menu = hit.collider.gameObject;

                if (Input.GetButton("Click")) {
                    hit.collider.gameObject.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f);
                }

                if (Input.GetButtonUp("Click")) {
                    GameObject effect = Instantiate(ClickEffect, current_menu.transform.position, Quaternion.Euler(current_menu.transform.eulerAngles));

                    // Draws the click effect one sorting layer above the button it was spawned on.
                    effect.GetComponent<SpriteRenderer>().sortingOrder = current_menu.GetComponent<SpriteRenderer>().sortingOrder + 1;

                    // Button i starts only when i < maxDayCount, and button 0 also starts before
                    // any progress exists. For example, button 2 sets dayCount 2, and
                    // DropCharacters then loads group 3.
                    if (levelMenu.activeSelf) {
                        for (int i = 0; i < LevelButtons.Length; i++) {
                            if (current_menu == LevelButtons[i]) {
                                if(i < maxDayCount) {
                                    levelMenu.SetActive(false);
                                    dayCount = i;
                                    nextDay = true;
                                    fromMenu = true;
                                    Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                                }
                                if (i == 0 && maxDayCount == 0) {
                                    levelMenu.SetActive(false);
                                    dayCount = 0;
                                    nextDay = true;
                                    fromMenu = true;
                                    Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                                }
                            }
                        }
                    }

                    // Starts time attack from day 0 with a full countdown, a shuffled group order
                    // and the run score and clicks set to zero.
                    if (current_menu == TimeAttackButton) {
                        levelMenu.SetActive(false);
                        dayCount = 0;
                        nextDay = true;
                        fromMenu = true;
                        timeAttack = true;
                        TimerText.SetActive(true);
                        AttackTimer = AttackTimermax;

                        // Cloning keeps charGroups in its original order for normal play while
                        // randomLevels is shuffled.
                        randomLevels = (GameObject[])charGroups.Clone();
                        // Shuffle only indices 1 to Length-2, so group 0 and the last group keep
                        // their places. Random.Range with int bounds excludes the upper bound i + 1,
                        // so j falls in [1, i] and a group may also keep its place. For example,
                        // with 6 groups, i runs 4, 3, 2, 1.
                        for (int i = randomLevels.Length - 2; i > 0; i--) {
                            int j = UnityEngine.Random.Range(1, i + 1);

                            GameObject temp = randomLevels[i];
                            randomLevels[i] = randomLevels[j];
                            randomLevels[j] = temp;
                            Debug.Log(j);
                        }
                        currentTimeScore = 0;
                        clickCount = 0;

                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                    }

                    if (current_menu == ReturnLevelButton) {
                        mainMenu.SetActive(true);
                        socialMenu.SetActive(true);
                        endMenu.SetActive(false);
                        levelMenu.SetActive(false);
                        TimerText.SetActive(false);
                        Instantiate(MenuBackSound, Vector3.zero, Quaternion.identity);
                    }

                    // Opens the level menu. Buttons at or past maxDayCount are greyed and
                    // untagged, and unlocked buttons show the stars of the day they load. Button 0
                    // is always enabled.
                    if (current_menu == PlayButton) {
                        mainMenu.SetActive(false);
                        socialMenu.SetActive(false);
                        levelMenu.SetActive(true);
                        TimerText.SetActive(false);
                        ScoreText.text = "SCORE: " + TimeScore;

                        for (int i = 0; i < LevelButtons.Length; i++) {
                            if(i >= maxDayCount) {
                                LevelButtons[i].GetComponent<SpriteRenderer>().color = Color.grey;
                                LevelButtons[i].tag = "Untagged";
                            } else {
                                LevelButtons[i].GetComponent<SpriteRenderer>().sprite = levelStarSprites[levelStars[i + 1]];
                                LevelButtons[i].GetComponent<SpriteRenderer>().color = Color.white;
                                LevelButtons[i].tag = "Menu";
                            }

                            if(i == 0) {
                                LevelButtons[0].GetComponent<SpriteRenderer>().color = Color.white;
                                LevelButtons[0].tag = "Menu";
                            }
                        }
                        // Time attack unlocks once the last group has been reached: with 6 groups,
                        // maxDayCount must be 5.
                        if(maxDayCount >= charGroups.Length - 1) {
                            TimeAttackButton.SetActive(true);
                        } else {
                            TimeAttackButton.SetActive(false);
                        }

                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                    }
                    if (current_menu == CreditButton) {
                        mainMenu.SetActive(false);
                        creditMenu.SetActive(true);
                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                    }
                    if (current_menu == ExitButton) {
                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                        Application.Quit();
                    }
                    if (current_menu == ReturnButton) {
                        mainMenu.SetActive(true);
                        creditMenu.SetActive(false);
                        Instantiate(MenuBackSound, Vector3.zero, Quaternion.identity);
                    }
                    // Returns to the main menu with dayCount at 0, hiding the end screen, the
                    // support screen and the help button.
                    if (current_menu == RestartButton) {
                        mainMenu.SetActive(true);
                        socialMenu.SetActive(true);
                        endMenu.SetActive(false);
                        HelpButton.SetActive(false);
                        TimerText.SetActive(false);
                        supportMenu.SetActive(false);
                        dayCount = 0;
                        Instantiate(MenuBackSound, Vector3.zero, Quaternion.identity);
                    }

                    // The pause flag stops the countdown while options are open. The effect is
                    // re-sorted above ReturnOptionButton so it draws over the option panel.
                    if (current_menu == OptionButton) {
                        optionMenu.SetActive(true);
                        TimeSuspended = true;
                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                        effect.GetComponent<SpriteRenderer>().sortingOrder = ReturnOptionButton.GetComponent<SpriteRenderer>().sortingOrder + 1;
                    }
                    if (current_menu == ReturnOptionButton) {
                        optionMenu.SetActive(false);
                        TimeSuspended = false;
                        Instantiate(MenuBackSound, Vector3.zero, Quaternion.identity);
                    }
                    
                    // Leaves time attack and returns to the main menu. When a day is loaded, it
                    // destroys the group and the ghost's children other than "Shadow", shrinks any
                    // open bubble and lowers dayCount by one.
                    if(current_menu == MenuButton) {
                        optionMenu.SetActive(false);
                        endMenu.SetActive(false);
                        supportMenu.SetActive(false);
                        TimerText.SetActive(false);
                        timeAttack = false;
                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                        if (dayCount == 0) {
                            mainMenu.SetActive(true);
                            socialMenu.SetActive(true);
                        } else {
                            if(dayCount > 0) {
                                Destroy(current_group);
                                foreach (Transform child in Ghost.transform) {
                                    if(child.gameObject.name != "Shadow") {
                                        Destroy(child.gameObject);
                                    }
                                }
                                if (Bubble.activeSelf) {
                                    StartCoroutine(ShrineBubble());
                                    Bubble.SetActive(false);
                                }
                                mainMenu.SetActive(true);
                                socialMenu.SetActive(true);
                                dayCount--;
                            }
                        }
                    }

                    if(current_menu == AndroidButton) {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.busstopgame");
                    }
                    if(current_menu == TwitterButton) {
                        Application.OpenURL("https://twitter.com/ExampleStudio");
                    }
                    if(current_menu == PatreonButton) {
                        Application.OpenURL("https://www.patreon.com/examplestudio");
                    }


                    // Toggles music. Unmuting restores MaxMusicValue * LastMusicValue / (Length -
                    // 1), so LastMusicValue is remembered across mutes.
                    if(current_menu == MusicButton) {
                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                        if (GetComponent<AudioSource>().volume == 0) {
                            float lastValue = LastMusicValue;
                            GetComponent<AudioSource>().volume = MaxMusicValue * (lastValue / (SoundValues.Length - 1));
                            MusicButton.GetComponent<SpriteRenderer>().sprite = MusicOn;
                        } else {
                            GetComponent<AudioSource>().volume = 0;
                            MusicButton.GetComponent<SpriteRenderer>().sprite = MusicOff;
                        }
                    }
                    // Does the same for the global AudioListener volume, which affects every
                    // sound, including the instantiated effect prefabs.
                    if (current_menu == VolumeButton) {
                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                        if (AudioListener.volume <= 0) {
                            float lastValue = LastVolumeValue;
                            AudioListener.volume = MaxVolumeValue * (lastValue / (SoundValues.Length - 1));
                            VolumeButton.GetComponent<SpriteRenderer>().sprite = VolumeOn;
                        } else {
                            AudioListener.volume = 0;
                            VolumeButton.GetComponent<SpriteRenderer>().sprite = VolumeOff;
                        }
                    }
                    // The four step buttons move an index by one, and ChangeSoundsValue then
                    // clamps it and applies the result.
                    if(current_menu == MusicLess) {
                        LastMusicValue--;
                        ChangeSoundsValue();
                        Instantiate(MenuBackSound, Vector3.zero, Quaternion.identity);
                    }
                    if(current_menu == MusicMore) {
                        LastMusicValue++;
                        ChangeSoundsValue();
                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                    }
                    if (current_menu == VolumeLess) {
                        LastVolumeValue--;
                        ChangeSoundsValue();
                        Instantiate(MenuBackSound, Vector3.zero, Quaternion.identity);
                    }
                    if(current_menu == VolumeMore) {
                        LastVolumeValue++;
                        ChangeSoundsValue();
                        Instantiate(MenuClickSound, Vector3.zero, Quaternion.identity);
                    }
                }
            } else {
                if (current_menu) {
                    current_menu.GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
        } else {
            if(current_menu) {
                current_menu.GetComponent<SpriteRenderer>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// Clamps both indices, shows the off icon at 0 and the on icon above 0, updates the level
    /// sprites and applies both volumes.
    /// </summary>
    void ChangeSoundsValue() {
        if(LastMusicValue < 0) {
            LastMusicValue = 0;
        }
        if (LastMusicValue > SoundValues.Length - 1) {
            LastMusicValue = SoundValues.Length - 1;
        }
        if (LastVolumeValue < 0) {
            LastVolumeValue = 0;
        }
        if (LastVolumeValue > SoundValues.Length - 1) {
            LastVolumeValue = SoundValues.Length - 1;
        }

        if(LastMusicValue == 0 && MusicButton.GetComponent<SpriteRenderer>().sprite != MusicOff) {
            MusicButton.GetComponent<SpriteRenderer>().sprite = MusicOff;
        }
        if(LastMusicValue > 0 && MusicButton.GetComponent<SpriteRenderer>().sprite == MusicOff) {
            MusicButton.GetComponent<SpriteRenderer>().sprite = MusicOn;
        }
        if (LastVolumeValue == 0 && VolumeButton.GetComponent<SpriteRenderer>().sprite != VolumeOff) {
            VolumeButton.GetComponent<SpriteRenderer>().sprite = VolumeOff;
        }
        if (LastVolumeValue > 0 && VolumeButton.GetComponent<SpriteRenderer>().sprite == VolumeOff) {
            VolumeButton.GetComponent<SpriteRenderer>().sprite = VolumeOn;
        }

        VolumeValue.GetComponent<SpriteRenderer>().sprite = SoundValues[LastVolumeValue];
        MusicValue.GetComponent<SpriteRenderer>().sprite = SoundValues[LastMusicValue];

        // Converting to float first keeps the division fractional: as ints, 3 / 5 would give 0.
        float volumeCurValue = LastVolumeValue;
        float musicCurValue = LastMusicValue;

        // With 6 sprites, LastVolumeValue 3 gives 0.6 * MaxVolumeValue, and LastMusicValue 5 gives
        // 0.2 when MaxMusicValue is 0.2.
        AudioListener.volume = MaxVolumeValue * (volumeCurValue / (SoundValues.Length - 1));
        GetComponent<AudioSource>().volume = MaxMusicValue * (musicCurValue / (SoundValues.Length - 1));

    }

    /// <summary>
    /// Works inside the open bubble. Objects tagged "Object" turn white while pressed, and each
    /// release over one adds to clickCount, greys it and spawns an effect. A short click over empty
    /// space closes the bubble.
    /// </summary>
    void BubbleSelect() {
        if (Input.GetButtonDown("Click")) {
            clickTime = 0;
        }

        if (Input.GetButton("Click")) {
            clickTime += Time.deltaTime;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 10f)) {
            // Objects rest at the grey 0.7 tint, so pointing away from an object returns it to
            // that tint rather than to white.
            if (hit.collider.gameObject.CompareTag("Object")) {
                if (current_object && current_object != hit.collider.gameObject) {
                    current_object.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f);
                }

                current_object = hit.collider.gameObject;

                if (Input.GetButton("Click")) {
                    current_object.GetComponent<SpriteRenderer>().color = Color.white;
                }

                if (Input.GetButtonUp("Click")) {
                    clickCount++;
                    current_object.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f);
                    Instantiate(ClickEffect, current_object.transform.position, Quaternion.identity);
                }
            } else {
                if (current_object) {
                    current_object.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f);
                }
            }
        } else {
            if (current_object) {
                current_object.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f);
            }
            // A release that misses every collider closes the bubble only if the press was short,
            // so a long press does not close it. A release over a non-Object collider never closes
            // it.
            if(Input.GetButtonUp("Click") && clickTime <= clickTimeMax) {
                StartCoroutine(ShrineBubble());
            }
        }
    }

    /// <summary>
    /// Shows the three circles in order, 0.1 seconds apart, each with its own sound. Update waits
    /// for Circles[2] to be active, so a release during the pop delays growth until the pop ends.
    /// </summary>
    IEnumerator BubblePop() {
        foreach(GameObject cirlce in Circles) {
            cirlce.SetActive(false);
        }

        Circles[0].SetActive(true);
        Instantiate(BubbleSound01, Vector3.zero, Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        Circles[1].SetActive(true);
        Instantiate(BubbleSound02, Vector3.zero, Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        Circles[2].SetActive(true);
        Instantiate(BubbleSound03, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Does nothing while shrinking or without a selected character. It parks the ghost in the
    /// corner and grows the third circle toward the centre, then shows the character's "Thought"
    /// child (the last one, if several) and enters the bubble.
    /// </summary>
    IEnumerator GrowBubble() {
        if (!isShrinking) {
            if(current_char) {
                LastGhostPos = Ghost.transform.position;
                Instantiate(ZoomSound, Vector3.zero, Quaternion.identity);
                isGrowing = true;

                GameObject house = null;
                foreach (Transform child in current_char.transform) {
                    if(child.gameObject.CompareTag("Thought")) {
                        house = child.gameObject;
                    }
                }

                // Lerp only approaches its target scale of 1.35, so the loop stops at 1.25. A
                // check for reaching 1.35 exactly would keep looping.
                while (Circles[2].transform.localScale.x < 1.25f) {
                    Ghost.transform.position = Vector3.MoveTowards(Ghost.transform.position, CornerGhostPos, Time.deltaTime * 2);
                    Circles[2].transform.position = Vector3.Lerp(Circles[2].transform.position, new Vector3(0, 0.15f, -0.5f), Time.deltaTime * 10);
                    Circles[2].transform.localScale = Vector3.Lerp(Circles[2].transform.localScale, new Vector3(1.35f, 0.7f, 1f), Time.deltaTime * 5);
                    yield return null;
                }

                house.SetActive(true);
                Ghost.GetComponent<SpriteRenderer>().color = GhostBubbleColor;
                inBubble = true;
                isGrowing = false;
            }
        }
    }

    /// <summary>
    /// Reverses GrowBubble: it hides the "Thought" children, restores the ghost's color and
    /// position and shrinks the circle, then clears inBubble and OpenBubble. It reads current_char,
    /// so a character must be selected, and it is skipped while growing.
    /// </summary>
    IEnumerator ShrineBubble() {
        if (!isGrowing) {
            Instantiate(DezoomSound, Vector3.zero, Quaternion.identity);
            foreach (Transform child in current_char.transform) {
                if (child.gameObject.CompareTag("Thought")) {
                    child.gameObject.SetActive(false);
                }
                Ghost.GetComponent<SpriteRenderer>().color = GhostNormalColor;
            }
            isShrinking = true;
            // Stops at a scale of 0.6 for the same reason as in GrowBubble, since the Lerp target
            // is 0.5.
            while (Circles[2].transform.localScale.x > 0.6) {
                Ghost.transform.position = Vector3.MoveTowards(Ghost.transform.position, LastGhostPos, Time.deltaTime * 2);
                Circles[2].transform.position = Vector3.Lerp(Circles[2].transform.position, Bubble.transform.position + new Vector3(0.142f, 0.086f, 0f), Time.deltaTime * 10);
                Circles[2].transform.localScale = Vector3.Lerp(Circles[2].transform.localScale, new Vector3(0.5f, 0.25f, 1f), Time.deltaTime * 5);
                yield return null;
            }
            isShrinking = false;
            inBubble = false;
            OpenBubble = false;
        }
    }

    /// <summary>
    /// Runs one day change. It pauses the timer, closes the bubble, shows the banner, scores the
    /// day, drives the bus, swaps the group halfway through, releases input and then replaces the
    /// banner.
    /// </summary>
    IEnumerator BusDrive() {
        TimeSuspended = true;

        if (current_char) {
            yield return new WaitForSeconds(1f);
            StartCoroutine(ShrineBubble());
            yield return new WaitForSeconds(0.5f);
            Bubble.SetActive(false);
        }
        bannerView.Show();
        if (!fromMenu && !timeAttack) {
            // StartCoroutine runs StarManagement up to its first yield before returning, so
            // levelStars is already raised when Save runs. The gold animation takes 1.75 seconds,
            // which is less than the 2.75 seconds before DropCharacters changes dayCount.
            StartCoroutine(StarManagement());
            Save();
            yield return new WaitForSeconds(0.75f);
        }
        // Each solved time-attack day adds seconds and tier points. For example, with levelGold 3
        // and levelSilver 6, a clickCount of 5 earns SilverScore.
        if(timeAttack && !fromMenu) {
            AttackTimer += AttackTimerAdd;
            if(clickCount <= levelGold) {
                currentTimeScore += GoldScore;
            }else if(clickCount <= levelSilver) {
                currentTimeScore += SilverScore;
            } else {
                currentTimeScore += BronzeScore;
            }
            clickCount = 0;
        }
        fromMenu = false;
        Instantiate(BusSound, Vector3.zero, Quaternion.identity);
        busAnim.SetTrigger("Go");
        yield return new WaitForSeconds(2f);
        // The group swaps between the two "Go" triggers, 2 seconds after the bus starts.
        DropCharacters();
        busAnim.SetTrigger("Go");
        // Input resumes here, but TimeSuspended stays true for 2 more seconds, so the countdown
        // waits until the banner has been replaced.
        waitForBus = false;
        nextDay = false;
        yield return new WaitForSeconds(2f);
        bannerView.Destroy();
        RequestBanner();

        TimeSuspended = false;
    }

    /// <summary>
    /// Destroys the current group, then either loads the next one or ends the run.
    /// </summary>
    void DropCharacters() {
        if (current_group) {
            Destroy(current_group);
        }
        // Advance to the next group while one is left, and raise and save the furthest day
        // reached. After the last group, show the end screen instead.
        if (dayCount + 1 < charGroups.Length) {
            // The save is written only when a new furthest day is reached, so replaying an earlier
            // day leaves maxDayCount unchanged.
            dayCount++;
            if(maxDayCount < dayCount) {
                maxDayCount = dayCount;
                Save();
            }
            clickCount = 0;
            if (!timeAttack) {
                // Normal play loads groups in their original order, and time attack uses the
                // shuffled randomLevels.
                current_group = Instantiate(charGroups[dayCount], Vector3.zero, Quaternion.identity);
            } else {
                current_group = Instantiate(randomLevels[dayCount], Vector3.zero, Quaternion.identity);
            }
        } else {
            endMenu.SetActive(true);
            if (timeAttack) {
                // Adds a bonus for the seconds left: 12.4 seconds with a BronzeScore of 500 rounds
                // to 12 and gives 12 * 250 = 3000.
                currentTimeScore += Mathf.RoundToInt(Mathf.RoundToInt(AttackTimer) * BronzeScore * 0.5f);
                if (TimeScore < currentTimeScore) {
                    TimeScore = currentTimeScore;
                }
                Save();
                currentTimeScore = 0;
                // fromMenu keeps the next bus trip from scoring again after the run has ended.
                fromMenu = true;
                timeAttack = false;
                TimerText.SetActive(false);
            } else {
                // In normal play the end menu stays up for 4 seconds before Ending swaps it for
                // the support menu.
                StartCoroutine(Ending());
            }
        }
    }

    IEnumerator Ending() {
        yield return new WaitForSeconds(4f);
        endMenu.SetActive(false);
        supportMenu.SetActive(true);
    }

    /// <summary>
    /// Scores days with dayCount above 0 only. It raises the stored stars for the day to the tier
    /// that was earned and never lowers them, animates the same number of stars, then hides all
    /// stars and resets clickCount.
    /// </summary>
    IEnumerator StarManagement() {
        if (dayCount > 0) {
            if (clickCount <= levelGold) {
                if (levelStars[dayCount] < 3) {
                    levelStars[dayCount] = 3;
                }
                Stars[0].SetActive(true);
                yield return new WaitForSeconds(0.25f);
                Stars[1].SetActive(true);
                yield return new WaitForSeconds(0.25f);
                Stars[2].SetActive(true);
                yield return new WaitForSeconds(0.5f);
                Stars[0].GetComponent<Animator>().SetTrigger("Shrine");
                yield return new WaitForSeconds(0.25f);
                Stars[1].GetComponent<Animator>().SetTrigger("Shrine");
                yield return new WaitForSeconds(0.25f);
                Stars[2].GetComponent<Animator>().SetTrigger("Shrine");
                yield return new WaitForSeconds(0.25f);
            } else if (clickCount <= levelSilver) {
                if (levelStars[dayCount] < 2) {
                    levelStars[dayCount] = 2;
                }
                Stars[0].SetActive(true);
                yield return new WaitForSeconds(0.25f);
                Stars[1].SetActive(true);
                yield return new WaitForSeconds(0.5f);
                Stars[0].GetComponent<Animator>().SetTrigger("Shrine");
                yield return new WaitForSeconds(0.25f);
                Stars[1].GetComponent<Animator>().SetTrigger("Shrine");
                yield return new WaitForSeconds(0.25f);
            } else {
                if (levelStars[dayCount] < 1) {
                    levelStars[dayCount] = 1;
                }
                Stars[0].SetActive(true);
                yield return new WaitForSeconds(0.5f);
                Stars[0].GetComponent<Animator>().SetTrigger("Shrine");
                yield return new WaitForSeconds(0.25f);
            }
            foreach(GameObject star in Stars) {
                star.SetActive(false);
            }
            clickCount = 0;
        }

    }

    /// <summary>
    /// Loads a top banner and hides it right away. BusDrive shows it during the trip, then destroys
    /// it and calls this method again for a fresh hidden one.
    /// </summary>
    private void RequestBanner() {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder()
            .Build();
        bannerView.LoadAd(request);
        bannerView.Hide();
    }

    /// <summary>
    /// Writes the furthest day, the best score and the star array as JSON to save.dat under
    /// persistentDataPath, replacing any earlier file.
    /// </summary>
    public void Save() {
        PlayerData data = new PlayerData();

        data.MaxDay = maxDayCount;
        data.BestScore = TimeScore;
        data.LevelStars = levelStars;

        File.WriteAllText(Application.persistentDataPath + "/save.dat", JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Leaves the current state as it is if the file is missing, if parsing throws
    /// ArgumentException or if parsing yields null. Otherwise it replaces maxDayCount, TimeScore
    /// and the levelStars array with the saved values.
    /// </summary>
    public void Load() {
        if (File.Exists(Application.persistentDataPath + "/save.dat")) {
            PlayerData data = null;
            try {
                data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/save.dat"));
            } catch (ArgumentException) {
            }
            if (data == null) {
                return;
            }

            maxDayCount = data.MaxDay;
            TimeScore = data.BestScore;
            levelStars = data.LevelStars;
        }
    }
}
