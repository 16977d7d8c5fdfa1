/*
 * Drives the menus and play screens from one MonoBehaviour: each screen is built from a Resources
 * prefab under the UI camera, its UIButtonMessage buttons are pointed back here, and currentPanel
 * holds the visible screen, which the Escape handler in Update reads by name. Most menu buttons
 * run twice: the first call stores buttonName and starts a wave sweep, checkBTTWave calls
 * ChangePanel as the wave crosses the middle, and ChangePanel calls the handler again with
 * completeAnimation set so it builds the new screen. HitButton blocks taps during a sweep, and
 * loading is repointed to each screen's Loader for the timeout coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using System;
using System.Linq;

/// <summary>
/// Script Stores and updates all the data values received from API with LoginVariables script 
/// and Sends the same to other Scripts whenever required.
/// </summary>
public class GameUI : UIHandler
{

    /// <summary>
    /// Set while a wave sweep or level-map move is running so that further button presses are
    /// ignored. It is static, so other scripts share it; each handler that finishes building its
    /// screen clears it, and so does ResetStaticVariables.
    /// </summary>
    public static bool HitButton;
    /// <summary>
    /// Read as "leaderboard data is ready": OnLeaderBoardPressed only starts the wave when it is
    /// true and clears it after building the board, so the next visit fetches the lists again.
    /// </summary>
    public static bool Hit_Leaderboard;

    /// <summary>
    /// Read as "hospital list is ready": while it is false, OnStartSplashPressed starts the fetch
    /// instead of opening the hospital screen. In this class it is only cleared, by
    /// ResetStaticVariables.
    /// </summary>
    public static bool Hit_Hospital;
    #region Variables
    #region Variable Declarations
    #region Static Variable
    /// <summary>
    /// Set to "showInterstitial" right before each interstitial ad request in this class.
    /// </summary>
    public static string mLog = string.Empty;
    /// <summary>
    /// Picks which of the three rotating tips ShowAlerts shows next; it runs 1, 2, 3 and wraps back
    /// to 1, and logout resets it to 1.
    /// </summary>
    private static int count = 1;
    /// <summary>
    /// The settings hints toggle writes it through TogglePredictions; logout sets it back to true.
    /// </summary>
    public static bool PredictionsOn = true;
    /// <summary>
    /// False while a move runs. Boost buttons act only when it is true, FinishGame waits for it
    /// before the end animation, and Update forces it true 2.5 seconds after time runs out.
    /// </summary>
    public static bool IsMoveFinished = true;
    /// <summary>
    /// Cleared when a timer level runs out (at once, or after the running swipe ends) and set again
    /// by Play Again and by logout.
    /// </summary>
    public static bool IsGameInProgress = true;
    #endregion

    #region Public Dictionaries
    /// <summary>
    /// The _DATA.
    /// </summary>
    public static Dictionary<string, List<string>> _DATA;
    #endregion

    #region Public Scripts
    /// <summary>
    /// The refrence.
    /// </summary>
    public Store Refrence;
    /// <summary>
    /// The ballon refrence.
    /// </summary>
    public MoveBallon ballonRefrence;
    /// <summary>
    /// The login refrence.
    /// </summary>
    public Login_FB loginRefrence;
    #endregion

    #region Public Lists
    /// <summary>
    /// The states' ids.
    /// </summary>
    public List<string> ID = new List<string>();
    /// <summary>
    /// The hospitals' ids.
    /// </summary>
    public List<string> hospitalsID = new List<string>();
    /// <summary>
    /// The hospitals name.
    /// </summary>
    public List<string> hospitalsName = new List<string>();
    /// <summary>
    /// The hospitals state.
    /// </summary>
    public List<string> hospitalsState = new List<string>();
    #endregion

    #region Private Variable Array
    /// <summary>
    /// The badges name.
    /// </summary>
    Texture[] badgeTextures = new Texture[11];
    #endregion

    #region Public Variables
    /// <summary>
    /// The name of the panel.
    /// </summary>
    public string panelName;
    /// <summary>
    /// The name of the screen.
    /// </summary>
    public string ScreenName;
    /// <summary>
    /// The name of the prize.
    /// </summary>
    public string prizeName;
    /// <summary>
    /// The type of the grid.
    /// </summary>
    public string gridType;

    /// <summary>
    /// The selected state.
    /// </summary>
    public string selectedState;
    /// <summary>
    /// The selected hospital.
    /// </summary>
    public string selectedHospital;
    /// <summary>
    /// The game started.
    /// </summary>
    public bool GameStarted;
    /// <summary>
    /// The current status.
    /// </summary>
    public bool currentStatus;
    /// <summary>
    /// Set once the server call of the hospital choice has finished.
    /// </summary>
    public bool CheckAPI;
    /// <summary>
    /// The complete animation.
    /// </summary>
    public bool completeAnimation;
    /// <summary>
    /// The state selected.
    /// </summary>
    public bool stateSelected;
    /// <summary>
    /// The share score.
    /// </summary>
    public bool shareScore;
    /// <summary>
    /// The boost purchase.
    /// </summary>
    public bool boostPurchase;
    /// <summary>
    /// The has coins.
    /// </summary>
    public bool HaveCoins;
    /// <summary>
    /// The prize.
    /// </summary>
    public int Prize;
    /// <summary>
    /// The hospital_ ID.
    /// </summary>
    public int Hospital_ID;
    /// <summary>
    /// The coins_price.
    /// </summary>
    public float coins_price;
    /// <summary>
    /// The current type of the power up.
    /// </summary>
    public PowerUpType.TYPE CurrentPowerUpType;

    /// <summary>
    /// Shown on the character at the end of a won level; sad is shown after a loss.
    /// </summary>
    public Texture Happy;
    public Texture sad;
    #endregion

    #region Public GameObjects
    /// <summary>
    /// The miraclewheel button.
    /// </summary>
    public GameObject MiraclewheelButton;
    /// <summary>
    /// The board.
    /// </summary>
    public GameObject Board;
    /// <summary>
    /// The level wave.
    /// </summary>
    public GameObject levelWave;
    /// <summary>
    /// The storegrid inst.
    /// </summary>
    public GameObject storegridInst;
    /// <summary>
    /// The setting inst.
    /// </summary>
    public GameObject settingInst;

    /// <summary>
    /// The container.
    /// </summary>
    public GameObject container;
    /// <summary>
    /// The game inst.
    /// </summary>
    public GameObject gameInst;
    /// <summary>
    /// The level map.
    /// </summary>
    public GameObject levelMap;
    /// <summary>
    /// The list inst.
    /// </summary>
    public GameObject listInst;
    /// <summary>
    /// The state_ name.
    /// </summary>
    public GameObject State_Name;
    /// <summary>
    /// The hospital_ name.
    /// </summary>
    public GameObject Hospital_Name;
    /// <summary>
    /// The logout button.
    /// </summary>
    public GameObject LogoutButton;
    /// <summary>
    /// The login button.
    /// </summary>
    public GameObject LoginButton;
    /// <summary>
    /// The game title.
    /// </summary>
    public GameObject gameTitle;
    /// <summary>
    /// The home inst.
    /// </summary>
    public GameObject homeInst;
    /// <summary>
    /// The loading.
    /// </summary>
    public GameObject loading;
    /// <summary>
    /// The loading reference.
    /// </summary>
    public GameObject loadingRef;
    /// <summary>
    /// The splash Loader.
    /// </summary>
    public GameObject splashLoader;

    /// <summary>
    /// The hospital inst.
    /// </summary>
    public GameObject hospitalInst;
    /// <summary>
    /// The hospital scroll.
    /// </summary>
    public GameObject hospitalScroll;
    /// <summary>
    /// The leaderboard_ scoll.
    /// </summary>
    public GameObject leaderboard_Scoll;
    /// <summary>
    /// The leaderboardscroll inst.
    /// </summary>
    public GameObject leaderboardscrollInst;
    /// <summary>
    /// The wheel button.
    /// </summary>
    public GameObject wheelButton;
    /// <summary>
    /// The store coins.
    /// </summary>
    public GameObject storeCoins;
    /// <summary>
    /// The store inst.
    /// </summary>
    public GameObject storeInst;
    /// <summary>
    /// The select coins.
    /// </summary>
    public UISprite selectCoins;
    /// <summary>
    /// The select boosts.
    /// </summary>
    public UISprite selectBoosts;
    /// <summary>
    /// The select combos.
    /// </summary>
    public UISprite selectCombos;
    /// <summary>
    /// The select powerups.
    /// </summary>
    public UISprite selectPowerups;

    /// <summary>
    /// The tutorial screen, found in Awake; while GameData.TUTORIAL_DONE is 0 it is the first
    /// current panel.
    /// </summary>
    public GameObject TutorialUI;

    /// <summary>
    /// Backdrop that is hidden on the tutorial, hospital and level map screens and shown again with
    /// home.
    /// </summary>
    public GameObject backgrounds;
    /// <summary>
    /// Splash root. OnGameWin and OnGameFailed only build their screens while it is hidden, and
    /// several back paths make it the current panel.
    /// </summary>
    public GameObject Splash;
    public GameObject splashScreen;
    #region Grids
    /// <summary>
    /// The game over inst.
    /// </summary>
    public GameObject gameoverInst;
    /// <summary>
    /// The gamewin inst.
    /// </summary>
    public GameObject gamewinInst;
    /// <summary>
    /// The boost inst.
    /// </summary>
    public GameObject BoostInst;

    /// <summary>
    /// The current panel.
    /// </summary>
    public GameObject currentPanel;
    /// <summary>
    /// The previous panel.
    /// </summary>
    public GameObject previousPanel;
    /// <summary>
    /// The has game ended yet.
    /// </summary>
    bool HasGameEndedYet;
    /// <summary>
    /// The is time over.
    /// </summary>
    bool IsTimeOver;
    /// <summary>
    /// The _time.
    /// </summary>
    float _time;
    /// <summary>
    /// The i.
    /// </summary>
    int i;
    /// <summary>
    /// The height of the wave.
    /// </summary>
    int waveHeight;
    /// <summary>
    /// The extra time.
    /// </summary>
    int ExtraTime;
    /// <summary>
    /// The start time.
    /// </summary>
    float StartTime;
    /// <summary>
    /// The wave's target position.
    /// </summary>
    float Wave_CurrentPosition;
    /// <summary>
    /// The level wave's target position.
    /// </summary>
    float levelWave_CurrentPosition;
    #endregion
    /// <summary>
    /// The _start time.
    /// </summary>
    float _startTime, _deltaTime, _prevTime;
    #endregion

    #region Private Variable
    /// <summary>
    /// The time label.
    /// </summary>
    UILabel timeLabel;
    /// <summary>
    /// The game type label.
    /// </summary>
    UILabel gameTypeLabel;
    /// <summary>
    /// The game type label value.
    /// </summary>
    UILabel gameTypeLabelValue;

    /// <summary>
    /// The target scrore.
    /// </summary>
    UILabel TargetScrore;
    /// <summary>
    /// The name of the button.
    /// </summary>
    string buttonName;

    /// <summary>
    /// The band.
    /// </summary>
    string Band, Rank;
    /// <summary>
    /// The hospital back.
    /// </summary>
    string hospitalBack;

    /// <summary>
    /// The store.
    /// </summary>
    private GameObject store, Home, GameUi, Wheel, wheelInst,
                          rootCamera, Panel, wheelPrize, prizeInst, BtmToTopWave,
                          levelPopUp, popupInst, BoostPopUp, Badges, badgesInst,
                          badgeTexture, Setting, Parent, levelTop, character;
    /// <summary>
    /// The get component.
    /// </summary>
    UIButtonMessage[] buttonMessages;

    /// <summary>
    /// The collider off.
    /// </summary>
    BoxCollider[] colliderOff;
    /// <summary>
    /// The collider on.
    /// </summary>
    BoxCollider[] colliderOn;
    /// <summary>
    /// The timer.
    /// </summary>
    GameObject Timer;
    /// <summary>
    /// The leaderboard_ data.
    /// </summary>
    GameObject leaderboard_Data, dataInst;
    /// <summary>
    /// The global_ data.
    /// </summary>
    GameObject Global_Data;
    /// <summary>
    /// The achievement panel.
    /// </summary>
    GameObject achievementPanel, achievementInst, chooseHospital, badgesGrid, filldata,
        powerEquipped, equippedInst, scroll_List, activeScroll, scrollInst;

    /// <summary>
    /// The leaderboard scroll.
    /// </summary>
    GameObject leaderboardScroll;

    /// <summary>
    /// The game pause.
    /// </summary>
    GameObject gamePause, pauseInst, pausePanel;

    #region Grids
    /// <summary>
    /// The game over.
    /// </summary>
    GameObject gameOver;
    /// <summary>
    /// The game win.
    /// </summary>
    GameObject gameWin, storeGrid, coinsGrid, boostGrid, powerupGrid, combosGrid, leaderBoard, leaderBoardInst;
    #endregion

    /// <summary>
    /// The select hospital.
    /// </summary>
    UISprite selectHospital, selectGlobal;

    /// <summary>
    /// The game play UI.
    /// </summary>
    private GameObject GamePlayui;
    /// <summary>
    /// The coins label.
    /// </summary>
    private GameObject coinsLabel;
    /// <summary>
    /// The score_ label.
    /// </summary>
    private GameObject scoreLabel;
    /// <summary>
    /// The blast_ label.
    /// </summary>
    private GameObject blastLabel;
    /// <summary>
    /// The timer_ label.
    /// </summary>
    private GameObject timerLabel;
    /// <summary>
    /// The multiplier_ label.
    /// </summary>
    private GameObject multiplierLabel;
    /// <summary>
    /// The bomb_ label.
    /// </summary>
    private GameObject bombLabel;
    /// <summary>
    /// The swipe_ label.
    /// </summary>
    private GameObject swipeLabel;

    /// <summary>
    /// The new panel.
    /// </summary>
    bool newPanel;
    /// <summary>
    /// The back button.
    /// </summary>
    bool backButton;
    /// <summary>
    /// The has tapped multiplier boost.
    /// </summary>
    bool HasTappedMultiplierBoost;
    /// <summary>
    /// The pause pressed state.
    /// </summary>
    bool PausePressedState;
    /// <summary>
    /// The destroy loader.
    /// </summary>
    bool DestroyLoader;
    /// <summary>
    /// Power-up slot on the game screen. It stays null until OnTweenComplete builds that screen,
    /// which is why the power-up handlers test it before use.
    /// </summary>
    UISprite powerUpSprite;

    /// <summary>
    /// _tog is the pause screen's sound toggle and _predTog the settings screen's hints toggle;
    /// each is replaced every time its screen is built.
    /// </summary>
    UIToggle _tog, _predTog;

    /// <summary>
    /// creditsScreen holds the prefab and ScreenInst the instance opened from settings.
    /// </summary>
    private GameObject creditsScreen, ScreenInst;

    #region Facebook Variables
    /// <summary>
    /// If set to <c>true</c> stop.
    /// </summary>
    bool stop = true;

    /// <summary>
    /// The Feed fields are passed unchanged to FB.Feed in CallFBFeed; the empty ones go out as
    /// empty strings.
    /// </summary>
    string FeedToId = string.Empty;

    string FeedLink = "http://share.example/game";

    string FeedLinkName = "Miracle Mania";

    /// <summary>
    /// This initializer reads GameData once, when the component is created; CallFBFeed rebuilds the
    /// caption from the current score before each post.
    /// </summary>
    string FeedLinkCaption = "I scored " + GameData.GAME_SCORE + " points in " + GameData.CurrentPlayingLevel + " level in Miracle Mania.";

    string FeedLinkDescription = "Miracle Mania is a puzzle game. Join the Miracle to support your favorite Hospital and our cause for the help of the Children around the world.";

    string FeedPicture = "http://media.example/profile/game-icon.png";

    string FeedMediaSource = string.Empty;

    string FeedActionName = string.Empty;

    string FeedActionLink = string.Empty;

    string FeedReference = string.Empty;

    /// <summary>
    /// Sent with a post only when IncludeFeedProperties is true; otherwise CallFBFeed passes null.
    /// </summary>
    Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();
    #endregion

    /// <summary>
    /// Receives a report of each boost or power-up grant made by the Update*Boost and
    /// Update*PowerUp methods.
    /// </summary>
    InAppCallback _callBack = new InAppCallback();

    bool IncludeFeedProperties = false;
    #endregion
    #endregion
    #endregion

    #region Methods

    #region Unity Methods
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // These objects are found by name, and GameObject.Find returns only active objects, so
        // they must be active in the scene when Awake runs.
        gameTitle = GameObject.Find("MainText");
        Splash = GameObject.Find("Splash");
        splashScreen = GameObject.Find("SplashScreen");
        splashLoader = GameObject.Find("Loader");

        
        // The splash loader serves as the shared loader until a screen with its own Loader child
        // replaces it; splashLoader keeps it so the hospital Back path can restore it.
        loading = splashLoader;
        loading.SetActive(false);
        backgrounds = GameObject.Find("Backgrounds");
        TutorialUI = GameObject.Find("Tutorial");

        // A first run opens on the tutorial with splash and backdrop hidden; otherwise the splash
        // becomes the current panel.
        if (GameData.TUTORIAL_DONE == 0)
        {
            currentPanel = TutorialUI;
            backgrounds.SetActive(false);
            Splash.SetActive(false);
        }
        else
        {
            TutorialUI.SetActive(false);
            Splash.SetActive(true);
			// currentPanel is still null on this path, so previousPanel stays null and
			// StartAnimation will not switch off any colliders until a second panel has been set.
			previousPanel = currentPanel;
        	currentPanel = Splash;
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Runs UIHandler's Start before this class binds its own objects.
        base.Start();

        // Facebook login component on the same object; ShareOnFacebook calls its login when no
        // session exists.
        loginRefrence = GetComponent<Login_FB>();
        Board = GameObject.Find("Board");
        Panel = GameObject.Find("UIPanel");
        container = GameObject.Find("UICamera");
        levelWave = GameObject.Find("LevelWave"); 
        GamePlayui = GameObject.Find("UI Root");
        BtmToTopWave = GameObject.Find("BTTWave");
        rootCamera = GameObject.Find("Camera");

		// Every screen is added as a child of this UI camera object, so all panels share its
		// coordinate space and sit at z = 900.
		Parent = transform.FindChild("UICamera").gameObject;
        
		// The character that is tweened and given the Happy or sad texture in FinishGame.
		character = rootCamera.transform.FindChild("Character").gameObject;
        levelTop = transform.FindChild("UICamera/UIPanel/LevelTop").gameObject;

        // The Store component on this object; every popup in this class goes through its
        // popup_call.
        Refrence = GetComponent<Store>();
        // Prefabs are loaded once here and instantiated per visit with NGUITools.AddChild; a
        // missing resource leaves its field null.
        Home = Resources.Load<GameObject>("Home");
		store = Resources.Load<GameObject>("Store");
        Wheel = Resources.Load<GameObject>("Wheel");
		GameUi = Resources.Load<GameObject>("GameUI");
		Badges = Resources.Load<GameObject>("Badges");
		Setting = Resources.Load<GameObject>("Setting");
		gameWin = Resources.Load<GameObject>("GameWin");
		gameOver = Resources.Load<GameObject>("GameOver");
		filldata = Resources.Load<GameObject>("FillData");
		coinsGrid = Resources.Load<GameObject>("CoinsGrid");
		scroll_List = Resources.Load<GameObject>("GetScroll");
		levelPopUp = Resources.Load<GameObject>("LevelPopUp");
		gamePause = Resources.Load<GameObject>("GamePause");
		BoostPopUp = Resources.Load<GameObject>("BoostPopUp");
		combosGrid = Resources.Load<GameObject>("CombosGrid");
		boostGrid = Resources.Load<GameObject>("BoostsGrid");
		wheelPrize = Resources.Load<GameObject>("wheelPrize");
		powerupGrid = Resources.Load<GameObject>("PowerupGrid");
		leaderBoard = Resources.Load<GameObject>("LeaderBoard");
		powerEquipped = Resources.Load<GameObject>("PowerEquipped");
		chooseHospital = Resources.Load<GameObject>("ChooseHospital");
		achievementPanel = Resources.Load<GameObject>("Achievements");
		hospitalScroll = Resources.Load<GameObject>("Hospital_Scroll");
		leaderboard_Data = Resources.Load<GameObject>("Leaderboard_Data");
		Global_Data = Resources.Load<GameObject>("Global_Data");
		leaderboard_Scoll = Resources.Load<GameObject>("LeaderboardScroll");
        creditsScreen = Resources.Load<GameObject>("CreditsScreen");

        //Load Badges
        waveHeight = BtmToTopWave.GetComponent<UITexture> ().height;
        // Textures fill slots 1 to 10 so that GameData.Badges_Rank can index the array directly;
        // slot 0 stays null and is never read, since OnBadgesPressed only indexes ranks above 0.
        for (i = 1; i <= 10; i++)
        {
            badgeTextures[i] = Resources.Load<Texture>("BadgesTextures/" + i);
        }

        // The level map's back button stays hidden until ActivateBackButton fades it in.
        levelTop.SetActive(false);

        // Parks the sweep wave above the screen: y = ScreenHeight + waveHeight / 3.5, so a height
        // of 1280 and a wave of 700 give 1280 + 200 = 1480. StartAnimation then moves it between
        // this value and its negative.
        BtmToTopWave.transform.localPosition = new Vector3(BtmToTopWave.transform.localPosition.x, 
                                                           CanvasHeightHandler.ScreenHeight + waveHeight/3.5f, BtmToTopWave.transform.localPosition.z);

        // Resting target of the sweep wave; StartAnimation flips its sign each sweep and
        // checkBTTWave compares the wave against it.
        Wave_CurrentPosition = BtmToTopWave.transform.localPosition.y;
        Debug.Log("y :" + Wave_CurrentPosition);

        // The level wave rests at y = -1000; each level map transition tweens it up to 1600 and
        // then puts it back at -1000.
        levelWave.transform.localPosition = new Vector3(levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);
        levelWave_CurrentPosition = levelWave.transform.localPosition.y;

        // With the tutorial done, a missing access token shows the splash with its start path and
        // a saved token goes straight to home; PlayerPrefs.GetString returns an empty string for a
        // missing key.
        if (GameData.TUTORIAL_DONE == 0)
        {
            Splash.SetActive(false);
        }
        else if (GameData.TUTORIAL_DONE == 1)
        {
            if (PlayerPrefs.GetString("accessToken") == string.Empty)
            {
                // Makes the hospital screen's Back return to the splash rather than to settings.
                hospitalBack = "Start";
                Splash.SetActive(true);
				previousPanel = currentPanel;
        		currentPanel = Splash;
            }
            else
            {
                splashScreen.SetActive(false);
                InstantiateHomeScreenPanel();
            }
        }
    }

    /// <summary>
    /// Marks a move as running.
    /// </summary>
    public void EnableMove()
    {
        // FinishGame's wait loop ends only after DisableMove or the 2.5-second fallback in Update
        // sets this back to true.
        IsMoveFinished = false;
    }

    /// <summary>
    /// Marks the running move as finished.
    /// </summary>
    public void DisableMove()
    {
        IsMoveFinished = true;
    }

    /// <summary>
    /// Adds extra time, or extra moves in a moves level.
    /// </summary>
    public void EnableExtraTime()
    {
        // Each use adds 15 to ExtraTime. In a moves level each use adds 15 moves.
        ExtraTime += 15;
        if (GameData.CurrentGameType == GameType.TYPE.MOVES_LEVEL)
        {
            GamePlayui.GetComponent<GameController>().EnableExtraMoves(15);
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // After the timer ends this counts 2.5 seconds of scaled time and then marks the move
        // finished, so FinishGame's wait cannot hang if no DisableMove arrives.
        if (IsTimeOver)
        {
            _time += Time.deltaTime;
            if (_time > 2.5f)
            {
                IsMoveFinished = true;
                _time = 0f;
                IsTimeOver = false;
            }
        }

        // Timer levels only. Time.time stands still while Time.timeScale is 0, so the pause screen
        // and boost popups also hold the countdown.
        if (GameStarted && GameData.CurrentGameType == GameType.TYPE.TIMER_LEVEL)
        {
            float elapsed = Time.time - _startTime;
            if (elapsed < GameData.CurrentGameTimeLimit + ExtraTime)
            {
                // Shows whole seconds left, truncated: a 60-second limit with 15 extra and 10.4
                // seconds gone gives 64.6, shown as 64.
                timeLabel.text = ((int)(GameData.CurrentGameTimeLimit + ExtraTime - elapsed)).ToString();
                // On the last displayed second the controller is switched on again.
                if (timeLabel.text == "0")
                {
                    GamePlayui.GetComponent<GameController>().enabled = true;
                }
            }
            else
            {
                // Time is up. If the player is mid-swipe the stop is left to
                // DisableGameProgressExplicitly so the swipe can finish; otherwise the game stops
                // now and IsTimeOver starts the 2.5-second fallback above.
                GameController controller = GamePlayui.GetComponent<GameController>();
                if (!controller.IsSwiping)
                {
                    controller.RunOnce = false;
                    IsGameInProgress = false;
                    IsTimeOver = true;
                }
                else
                {
                    StartCoroutine(DisableGameProgressExplicitly());
                }
                // Cleared on both paths so this block runs once per game.
                GameStarted = false;
                GamePlayui.SendMessage("ResetScanCount", SendMessageOptions.DontRequireReceiver);
                controller.enabled = true;
            }
            _prevTime = _deltaTime;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // While a store tab grid is current, the store's own name is used instead, so the tab
            // grids share the Store or GameWinStore back action.
            string panel = currentPanel == storegridInst ? storeGrid.name : currentPanel.name;

            // On the root screens Escape offers to quit, but not while a loader is shown. When a
            // settings instance exists here the tutorial was opened from settings, and Escape
            // closes the tutorial instead.
            if (panel == "Home" || panel == "Splash" || panel == "Tutorial")
            {
                if (settingInst == null)
                {
                    if (!loading.activeInHierarchy)
                    {
                        Refrence.popup_call("Do you want to quit the game?", false, false, "Quit");
                    }
                }
                else
                {
                    TutorialUI.GetComponent<Tutorial>().DestroyTutorial();
                }
            }
            else if (panel == "ChooseHospital")
            {
                // Closes an open state or hospital list first, then runs the hospital Back sweep.
                if (GameObject.Find("SelectState"))
                {
                    Destroy(GameObject.Find("SelectState"));
                }
                else if (GameObject.Find("SelectHospital"))
                {
                    Destroy(GameObject.Find("SelectHospital"));
                }
                OnHospitalBackButtonPressed();
            }
            else if (panel == "Setting" || panel == "LeaderBoard" || panel == "Store" || panel == "Badges" ||
                     panel == "Wheel" && !currentPanel.GetComponentInChildren<WheelHandler>().WheelBase.activeSelf)
            {
                // For Wheel this branch is reached only when WheelBase is hidden, because && binds
                // tighter than || in the condition; a spinnable wheel ignores Escape.
                OnSettingBack();
                SendLog.Log("CurrentPanelentInst:" + currentPanel, null);
            }
            else if (panel == "WheelPrize")
            {
                // Escape on the prize screen claims the prize like its button.
                ClaimPrize();
                SendLog.Log("currentPanel:" + currentPanel, null);
            }
            else if (panel == "Achievement")
            {
                // Escape on an achievement moves on to the win screen.
                OnGameWin();
            }
            else if (panel == "GameUI")
            {
                // Escape during play opens the pause screen.
                OnPausePressed();
            }
            else if (panel == "GameWinStore" || panel == "GameWinLeaderBoard")
            {
                OnGameWinBack();
            }
            else if (panel == "GamePause")
            {
                OnResumePressed();
            }
            else if (panel == "PowerEquipped")
            {
                crosspressed();
            }
            else if (panel == "GameWin")
            {
                // On the win screen Escape only logs; the screen's own buttons must be used.
                SendLog.Log("CurrentPanelentInst:" + currentPanel, null);
            }
            else if (panel == "BoostPopUp")
            {
                // Closes the boost offer and restores time scale and the game screen.
                CancelBoostPurchase();
            }
            else if (panel == "levelMap" && levelTop.activeInHierarchy)
            {
                // Only while the level map's back button is visible.
                LevelMapBackButtonPressed();
                SendLog.Log("currentPanel:" + currentPanel, null);
            }
            else if (panel == "LevelPopup")
            {
                // Closes the level popup through the map's CloudsUISettings.
                levelMap.GetComponentInChildren<CloudsUISettings>().ClosePopup();
            }
            else if (panel == "BoostPurchase" || panel == "popup_created")
            {
                // Popups named BoostPurchase or popup_created are closed by a SendMessage "cross"
                // to this object, which reaches any component here with that method.
                SendMessage("cross", SendMessageOptions.DontRequireReceiver);
            }
            else if (panel == "SelectState" || panel == "SelectHospital")
            {
                CancelSelection();
            }
            else if (panel == "Alert")
            {
                // Escape on the login suggestion runs its yes action.
                Refrence.yes();
            }
            else if (panel == "choose")
            {
                Refrence.cross();
            }
            else if (panel == "HospitalAlert")
            {
                // The hospital notice is destroyed directly and the splash becomes current again.
                Destroy(currentPanel);
                currentPanel = Splash;
            }
            else if (panel == "Quit")
            {
                Refrence.cross();
            }
            else if (panel == "Credits")
            {
                BackFromCredits();
            }
        }
    }

    /// <summary>
    /// Ends the game progress once the running swipe is over.
    /// </summary>
    IEnumerator DisableGameProgressExplicitly()
    {
        // Polls once per frame until the running swipe ends, then stops the game the same way
        // Update does.
        while (GamePlayui.GetComponent<GameController>().IsSwiping)
        {
            yield return null;
        }
        GamePlayui.GetComponent<GameController>().RunOnce = false;
        IsGameInProgress = false;
    }

    /// <summary>
    /// Updates the labels.
    /// </summary>
    public void UpdateLabels()
    {
        // When no game screen is visible but a boost purchase flow is on, a label refresh is taken
        // as the end of a purchase, and the success popup is made current so Escape closes it by
        // its BoostPurchase name.
        if (gameInst != null && gameInst.activeInHierarchy)
        {
            AssignValues();
        }
        else if (boostPurchase)
        {
            Refrence.popup_call("Purchase Successful!", true, false, "BoostPurchase");
            currentPanel = Refrence.popup_created;
        }
    }

    /// <summary>
    /// Updates the labels.
    /// </summary>
    /// <param name="MovesLeftCount">Moves left count.</param>
    public void UpdateLabels(int MovesLeftCount)
    {
        // Moves levels pass the remaining moves here; the value goes into gameTypeLabelValue,
        // which OnTweenComplete binds.
        if (gameInst != null && gameInst.activeInHierarchy)
        {
            AssignValues();
            gameTypeLabelValue.text = MovesLeftCount.ToString();
        }
    }

    /// <summary>
    /// Assigns the values.
    /// </summary>
    void AssignValues()
    {
        // Slot 1 shows the bomb count and slot 4 the bigger-blast count, the same order used by
        // the store's boost grid and the Update*Boost methods.
        CoinsSepratedByComma(GameData.GAME_COINS.ToString(), coinsLabel.GetComponent<UILabel>());
        CoinsSepratedByComma(GameData.GAME_SCORE.ToString(), scoreLabel.GetComponent<UILabel>());
        blastLabel.GetComponentInChildren<UILabel>().text = GameData.BOOST_BOMB_COUNT.ToString();
        timerLabel.GetComponentInChildren<UILabel>().text = GameData.BOOST_FREEZE_TIME_COUNT.ToString();
        multiplierLabel.GetComponentInChildren<UILabel>().text = GameData.BOOST_MULTIPLIER_COUNT.ToString();
        bombLabel.GetComponentInChildren<UILabel>().text = GameData.BOOST_BIGGER_BLAST_COUNT.ToString();
        swipeLabel.GetComponentInChildren<UILabel>().text = GameData.BOOST_ILLEGALSWIPE_COUNT.ToString();

        // Every label refresh also saves GameData.
        GameData.Instance.SaveData();
    }

    /// <summary>
    /// Writes a number into a label with a comma between each group of three digits.
    /// </summary>
    /// <param name="coinsCount">Coins count.</param>
    /// <param name="label">Label.</param>
    public void CoinsSepratedByComma(string coinsCount, UILabel label)
    {
        // Worked example: "1234567" becomes "1,234,567" and "950" stays "950"; suffixes then
        // depend on the label's name or its parent's name.
        char[] digits = coinsCount.ToCharArray();

        // Three digits or fewer need no comma. Here a GameOverCoins label gets just the digits,
        // since the congratulation sentence is only written in the longer branch.
        if (digits.Length <= 3)
        {
            label.text = coinsCount;

            if (label.parent.name == "Score" || label.parent.name == "BestScore")
            {
                label.text += " Points";
            }
            else if (label.name == "Coins")
            {
                label.text += " Coins";
            }
        }
        else 
        {
            string grouped = string.Empty;
            // After digit i a comma follows when i equals length - 1 - 3j for some j from 1 to
            // length / 3, i.e. when the digits still to come are a multiple of three. For
            // "1234567" (length 7) j = 1 gives i = 3 and j = 2 gives i = 0; "123456" matches only
            // i = 2.
            for (int i = 0; i < digits.Length; i++)
            {
                grouped = grouped + digits[i];
                for (int j = 1; j <= digits.Length/3; j++)
                {
                    if (i == digits.Length - 1 - 3 * j) 
                    {
                            grouped = grouped + ",";
                    }
                }
            }

            label.text = string.Empty;

            // The win screen's GameOverCoins label wraps the grouped number in a sentence; other
            // labels get the number alone.
            if (label.name == "GameOverCoins")
            {
                label.text += "Congratulations! You earned " + grouped + " Points for your Hospital.";
            }
            else
            {
                label.text += grouped;
            }
            // Score and best-score values get " Points" and the label named Coins gets " Coins";
            // any other label gets no suffix.
            if (label.parent.name == "Score" || label.parent.name == "BestScore")
            {
                label.text += " Points";
            }
            else if (label.name == "Coins")
            {
                label.text += " Coins";
            }
        }
    }

    /// <summary>
    /// Hides the extra timer.
    /// </summary>
    public void DisableExtraTimer()
    {
        // Timer is the game screen's extra-time indicator, bound in OnTweenComplete.
        Timer.SetActive(false);
    }

    /// <summary>
    /// Starts the game.
    /// </summary>
    public void StartGame()
    {
        // Sets the origin of the countdown; the label is seeded from the controller's move count,
        // and in timer levels Update overwrites it every frame.
        _startTime = Time.time;
        timeLabel = GameObject.Find("Time/Value").GetComponent<UILabel>();
        timeLabel.text = GamePlayui.GetComponent<GameController>().GetCurrentMovesCount().ToString();

        GameStarted = true;
        // Coins earned in a game start from zero and are added to TOTAL_COINS by OnGameWin.
        GameData.GAME_COINS = 0;

        // An equipped power-up is applied at start: freeze time grants 15 seconds through
        // ExtraTime, and multiplier and bigger blast are sent as messages to the UI Root. The
        // bigger-blast test reads CurrentPowerUpType, which OnTweenComplete copies from GameData.
        if (GameData.HAS_USED_THE_POWERUP)
        {
            if (GameData.CURRENT_POWERUP == PowerUpType.TYPE.FREEZE_TIME)
            {
                ExtraTime = 15;
            }
            else if (GameData.CURRENT_POWERUP == PowerUpType.TYPE.MULTIPLIER)
            {
                GamePlayui.SendMessage("EnablePowerUpMultiplier", SendMessageOptions.DontRequireReceiver);
            }
            else if (CurrentPowerUpType == PowerUpType.TYPE.BIGGER_BLAST)
            {
                GamePlayui.SendMessage("EnableUpgradedBlasts", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            // Without a power-up the controller's upgraded blasts and factor are reset and no
            // extra time is carried over.
            GamePlayui.GetComponent<GameController>().HasUpgradedBlasts = false;
            GamePlayui.GetComponent<GameController>().PowerupFactor = 1;
            ExtraTime = 0;
        }
    }

    /// <summary>
    /// Finishes the game.
    /// </summary>
    public IEnumerator FinishGame()
    {
        // IsTimeOver also starts Update's 2.5-second fallback, which bounds the wait for
        // IsMoveFinished below.
        IsTimeOver = true; //FOR Game over animation

        //Move the level wave back to it's normal position
        levelWave.transform.localPosition = new Vector3(levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);

        // Switches off every button on the game screen so nothing can be pressed during the end
        // sequence.
        BoxCollider[] collider = gameInst.GetComponentsInChildren<BoxCollider>();

        foreach (var C in collider)
        {
            C.enabled = false;
        }

        // A game is won when its score reaches the level target; equal counts as a win.
        if (GameData.GAME_SCORE >= GameData.CurrentLevelTargetScore)
        {
            // LEVEL_CLEARED only rises when the level played is beyond it: with 3 cleared, winning
            // level 4 gives 4, while replaying level 2 leaves 3. Each win adds at most one.
            if (GameData.CurrentPlayingLevel != GameData.LEVEL_CLEARED && GameData.CurrentPlayingLevel > GameData.LEVEL_CLEARED)
            {
                GameData.LEVEL_CLEARED++;

            }

            // The lifetime score grows only on a win; a lost game adds nothing.
            GameData.TOTAL_SCORE += GameData.GAME_SCORE;

            GameData.Instance.SaveData();

            currentStatus = true;
        }

        // Waits frame by frame until the move in progress ends.
        while (!IsMoveFinished)
        {
            yield return 0;
        }

        IsTimeOver = false;
        _time = 0f;

        HasGameEndedYet = true;

        yield return new WaitForSeconds(0.5f);

        // The music goes back to the menu either way; only the sound and the character texture
        // differ between win and loss.
        if (currentStatus) //Game win animation
        {
            AudioHandler.Instance.CrossFade(AudioHandler.SceneType.GAMEPLAY, AudioHandler.SceneType.MAIN_MENU);
            AudioHandler.Instance.PlayAudio(AudioHandler.Instance.GameWin);
            character.GetComponent<UITexture>().mainTexture = Happy;
        }
        else
        {
            character.GetComponent<UITexture>().mainTexture = sad; 
            AudioHandler.Instance.CrossFade(AudioHandler.SceneType.GAMEPLAY, AudioHandler.SceneType.MAIN_MENU);
            AudioHandler.Instance.PlayAudio(AudioHandler.Instance.GameOver);
        }
        
        // With time scale 0 (paused or a popup up) the end animation and EndGame are skipped; the
        // multiplier and extra-time resets after this block still run.
        if (Time.timeScale != 0)
        {
            // Centers and enlarges the character, then after 2.5 seconds the level wave sweeps up
            // and the character follows 0.2 seconds later.
            TweenPosition.Begin(character, 1f, new Vector3(0, 0, 0));
            TweenScale.Begin(character, 1f, new Vector3(0.7011365f, 0.7011365f, 0.7011365f));

            yield return new WaitForSeconds(2.5f);

            levelWave_CurrentPosition = -levelWave_CurrentPosition;

            HOTween.To(levelWave.transform, 3f ,new TweenParms().Prop("localPosition", new Vector3(0, 1600f, 0f)));
            
            levelWave_CurrentPosition = -levelWave_CurrentPosition;

            yield return new WaitForSeconds(.2f);

             HOTween.To(character.transform, 3f ,new TweenParms().Prop("localPosition", new Vector3(0, 1500f, 0f)));
             
            yield return new WaitForSeconds(.4f);

            // The board is hidden 0.4 seconds into the character's rise, and EndGame opens the win
            // or fail screen.
            Board.SetActive(false);

            EndGame();
        }

        // Undoes the doubling made by OnMultiplierPressed: 0.034 doubled to 0.068 comes back to
        // 0.034.
        if (HasTappedMultiplierBoost)
        {
            GameData.CURR_MULTIPLIER /= 2;
            HasTappedMultiplierBoost = false;
        }

        ExtraTime = 0;
        HasGameEndedYet = false;
    }

    /// <summary>
    /// Awards at most one badge per call, and only the next one in order, because each test also
    /// requires Badges_Rank to equal the previous position. With rank 2 and a total past the
    /// thresholds of ranks 3 and 4, only rank 3 is given now. With no new badge, the win screen
    /// hidden by OnGameWin is shown again with an interstitial ad.
    /// </summary>
    void AllocateBadges()
    {
        if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["DORLAFEN Supporter"] && GameData.Badges_Rank == 0)
        {
            setBadges("DORLAFEN Supporter", "1st", 1);
        }
        else if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["Generous"] && GameData.Badges_Rank == 1)
        {
            setBadges("Generous", "2nd", 2);
        }
        else if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["Gracious"] && GameData.Badges_Rank == 2)
        {
            setBadges("Gracious", "3rd", 3);
        }
        else if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["Kindly"] && GameData.Badges_Rank == 3)
        {
            setBadges("Kindly", "4th", 4);
        }
        else if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["Warmhearted"] && GameData.Badges_Rank == 4)
        {
            setBadges("Warmhearted", "5th", 5);
        }
        else if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["Compassionate"] && GameData.Badges_Rank == 5)
        {
            setBadges("Compassionate", "6th", 6);
        }
        else if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["Loyal"] && GameData.Badges_Rank == 6)
        {
             setBadges("Loyal", "7th", 7);
        }
        else if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["Saviour"] && GameData.Badges_Rank == 7)
        {
            setBadges("Saviour", "8th", 8);
        }
        else if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["Humanitarian"] && GameData.Badges_Rank == 8)
        {
            setBadges("Humanitarian", "9th", 9);
        }
        else if (GameData.TOTAL_SCORE >= GameSettings.RANK_DATA["Miracle Worker"] && GameData.Badges_Rank == 9)
        {
            setBadges("Miracle Worker", "10th", 10);
        }
		else {

			currentPanel.SetActive(true);
            mLog="showInterstitial";
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameOver);
		}
	}

    /// <summary>
    /// Sets the badges.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="number">Number.</param>
    void setBadges(string name, string number, int position)
    {
        // Band and Rank are kept so ChangePanel's Achievements branch can rebuild the panel with
        // the same text; the new rank is saved before the panel is shown.
        Band = name;
        Rank = number;
        GameData.Badges_Rank = position;
        GameData.Instance.SaveData();
        AchievementsPanel(name, GameSettings.RANK_DATA[name], number);
    }

    /// <summary>
    /// Ends the game.
    /// </summary>
    public void EndGame()
    {
        // Resets the clock, then opens the win or fail screen. A win clears currentStatus for the
        // next game; a loss adds to GAME_FAILED_ALERT, which ShowAlerts checks on every third
        // failure.
        GameStarted = false;
        _startTime = Time.time;

        if (currentStatus)
        {
            OnGameWin();
            currentStatus = false;
        }
        else
        {
            GameData.GAME_FAILED_ALERT++;

            GameData.Instance.SaveData();
            OnGameFailed();
        }
    }

    /// <summary>
    /// Achievements the panel.
    /// </summary>
    /// <param name="bandName">Band name.</param>
    /// <param name="bandAmount">Band amount.</param>
    /// <param name="Rank">Rank.</param>
    void AchievementsPanel(string bandName, int bandAmount, string Rank)
    {
        // Built only once; while achievementInst exists, later calls just hide the board and game
        // screen.
        buttonName = "Achievements";

        GameStarted = false;
        Board.SetActive(false);
        gameInst.SetActive(false);
        if (achievementInst == null)
        {
            achievementInst = NGUITools.AddChild(Parent, achievementPanel);
            achievementInst.transform.localPosition = new Vector3(0, 0, 900);
            achievementInst.name = "Achievement";
            achievementInst.transform.FindChild("BaseTexture/BandText").GetComponent<UILabel>().text = Band + " Band" ;
            achievementInst.transform.FindChild("BaseTexture/BandName").GetComponent<UILabel>().text = Band;
            // bandAmount is the threshold from GameSettings.RANK_DATA, not the player's score.
            achievementInst.transform.FindChild("BaseTexture/Label").GetComponent<UILabel>().text = " You Earn this Badge for Scoring " + bandAmount + " points and Achieved the " + Rank + " Rank in your Badges Collection!";

            SetTargetFunction(achievementInst);
        }
    }

    #endregion

    #region BUTTON METHODS

    #region BUTTON METHODS FOR LOGIN AND START PAGE

    /// <summary>
    /// Starts the pressed.
    /// </summary>
    public void StartPressed()
    {
        // Shows the hospital notice; its popup name HospitalAlert is what the Escape handler
        // matches.
        Refrence.popup_call("This game benefits children's hospitals throughout the U.S. and Canada.\n" + "Choose your hospital to begin.", true, false, "HospitalAlert");
    }

    /// <summary>
    /// Ons the start splash pressed.
    /// </summary>
    public void OnStartSplashPressed()
    {
        // Runs in up to three stages: without the hospital list it fetches it; with the list but
        // no finished sweep it starts one; once ChangePanel calls back with completeAnimation set
        // it builds the screen.
        buttonName = "Hospital";
        if (!Hit_Hospital)
        {
            // Shows the loader and arms Loader_Timer, which gives up with a connection popup if
            // the loader is still visible at the timeout.
            loading.SetActive(true);
            stop = true;
            StartCoroutine(Loader_Timer());
            StartCoroutine(api_general.GetHospitalList());
        }

        if (completeAnimation && Hit_Hospital)
        {
            HitButton = false;
            Splash.SetActive(false);
            splashScreen.SetActive(false);
            backgrounds.SetActive(false);
            hospitalInst = NGUITools.AddChild(Parent, chooseHospital);
            hospitalInst.transform.localPosition = new Vector3(0, 0, 900);
            hospitalInst.name = "ChooseHospital";
            // From here the hospital screen's own Loader is the shared loader.
            loading = hospitalInst.transform.FindChild("Loader").gameObject;
            loading.SetActive(false);
            SetTargetFunction(hospitalInst);
            State_Name = hospitalInst.transform.FindChild("StateName/Label").gameObject;
            Hospital_Name = hospitalInst.transform.FindChild("HospitalName/Label").gameObject;

            UILabel _title = hospitalInst.transform.FindChild("Text").GetComponent<UILabel>();

            // A saved hospital fills both labels from GameData; otherwise earlier picks in this
            // session are reused, or the placeholders are shown. Chosen values get the darker
            // color and placeholders the lighter one.
            if (GameData.hospital_id != 0)
            {
                if (GameData.hospital_state != string.Empty)
                {
                    selectedState = GameData.hospital_state;
                    selectedHospital = GameData.hospital_name;
                    State_Name.GetComponent<UILabel>().text = GameData.hospital_state;
                    State_Name.GetComponent<UILabel>().color = new Color32(0, 76, 106, 255);
                    if (GameData.hospital_name != string.Empty && GameData.hospital_name != "Choose your Hospital")
                    {
                        Hospital_Name.GetComponent<UILabel>().text = GameData.hospital_name;
                        ChangeColor(State_Name.GetComponent<UILabel>(), Hospital_Name.GetComponent<UILabel>(), 0, 76, 106);
                    }
                    else
                    {
                        Hospital_Name.GetComponent<UILabel>().text = "Choose your Hospital";
                        Hospital_Name.GetComponent<UILabel>().color = new Color32(79, 147, 170, 255);
                    }
                }
                else if (selectedState != string.Empty && selectedHospital != string.Empty)
                {
                    // Reuses this session's picks; setHospital_Selection colors each label by
                    // whether it still holds the hospital placeholder.
                    State_Name.GetComponent<UILabel>().text = selectedState;
                    setHospital_Selection(selectedState, State_Name.GetComponent<UILabel>(), 0, 76, 106, 79, 147, 170);
                    
                    Hospital_Name.GetComponent<UILabel>().text = selectedHospital;
                    setHospital_Selection(selectedHospital, Hospital_Name.GetComponent<UILabel>(), 0, 76, 106, 79, 147, 170);
                }
            }
            else if (selectedState != string.Empty && selectedHospital == string.Empty ||
                selectedState == string.Empty && selectedHospital == string.Empty)
            {
                // Nothing usable is chosen, so both labels show their placeholders in the lighter
                // color.
                State_Name.GetComponent<UILabel>().text = "Choose your State/Province";
                Hospital_Name.GetComponent<UILabel>().text = "Choose your Hospital";

                ChangeColor(State_Name.GetComponent<UILabel>(), Hospital_Name.GetComponent<UILabel>(), 79, 147, 170);
            }

            LoginButton = hospitalInst.transform.FindChild("LoginButton").gameObject;

            // Logged in: the login button and title are hidden and the next button reads NEXT;
            // otherwise it reads SKIP.
            if (FB.IsLoggedIn)
            {
                LoginButton.SetActive(false);
                _title.enabled = false;
                hospitalInst.transform.FindChild("NextButton/Background").GetComponentInChildren<UILabel>().text = "NEXT";
            }
            else
            {
                LoginButton.SetActive(true);
                _title.enabled = true;
                hospitalInst.transform.FindChild("NextButton/Background").GetComponentInChildren<UILabel>().text = "SKIP";
            }			    

            // Clears completeAnimation so the next button press animates again instead of building
            // straight away.
            ControlWaveScreen();
            // Refreshes hospitalsName and hospitalsID for the selected state.
            FillHospitalName();
        }
        else if (Hit_Hospital && !completeAnimation && !HitButton)
        {
            // Starts the sweep; ChangePanel's Hospital branch calls this method again with
            // completeAnimation set.
            HitButton = true;
            Invoke("StartAnimation", 0);
        }

	}

    /// <summary>
    /// Checks the hospital selection and proceeds or asks for the missing choice.
    /// </summary>
    public void Alert()
    {
        // Decides from the label texts, which read the placeholders until a pick is made.
        string stateText = State_Name.GetComponent<UILabel>().text;
        string hospitalText = Hospital_Name.GetComponent<UILabel>().text;
        bool stateChosen = stateText != "Choose your State/Province";
        bool hospitalChosen = hospitalText != "Choose your Hospital";

        if (stateChosen && hospitalChosen)
        {
            // The labels must also match the stored picks, so both the visible text and
            // selectedState/selectedHospital agree before moving on.
            if (stateText == selectedState && hospitalText == selectedHospital)
            {
                if (FB.IsLoggedIn)
                {
                    ProceedNext();
                }
                else
                {
                    // Without a Facebook session the player is asked to log in; the popup's name
                    // Alert links it to the Escape handler.
                    Refrence.popup_call("To see yourself on the Leaderboard, Login via Facebook", false, false, "Alert");
                }
            }
            else
            {
                Refrence.popup_call("Please Choose your State/Province and Hospital.", true, false, "choose");
            }
        }
        else if (!stateChosen && !hospitalChosen)
        {
            Refrence.popup_call("Please Choose your State/Province and Hospital.", true, false, "choose");
        }
        else if (!stateChosen)
        {
            // Only the state missing asks for the state; only the hospital missing asks for the
            // hospital.
            Refrence.popup_call("Please Choose your State/Province first.", true, false, "choose");
        }
        else
        {
            Refrence.popup_call("Please Choose your Hospital first.", true, false, "choose");
        }
    }

    /// <summary>
    /// Colors a label with the first color unless it reads the hospital placeholder; the state
    /// label is also tested against the hospital placeholder.
    /// </summary>
    void setHospital_Selection(string name, UILabel label, byte r1, byte g1, byte b1, byte r2, byte g2, byte b2)
    {
        if (name != "Choose your Hospital") {
            label.color = new Color32(r1, g1, b1, 255);
        }
        else {
            label.color = new Color32(r2, g2, b2, 255);
        }            
    }

    /// <summary>
    /// Changes the color.
    /// </summary>
    /// <param name="stateLabel">State label.</param>
    /// <param name="hospitalLabel">Hospital label.</param>
    /// <param name="r">The red component.</param>
    /// <param name="g">The green component.</param>
    /// <param name="b">The blue component.</param>
    public void ChangeColor(UILabel stateLabel, UILabel hospitalLabel, byte r, byte g, byte b)
    {
        stateLabel.color = new Color32(r, g, b, 255);
        hospitalLabel.color = new Color32(r, g, b, 255);
    }

    /// <summary>
    /// Cancels the selection.
    /// </summary>
    public void CancelSelection()
    {
        // Closes the open list and hands control back to the hospital screen; previousPanel is
        // left as it was.
        if (listInst != null) {
            GameObject.Destroy(listInst);        
        }
        currentPanel = hospitalInst;
    }

    /// <summary>
    /// Goes on after a login: the pending share, or the home screen.
    /// </summary>
    public void Successfully_LoggedIN()
    {
        // Reached directly after login and again from ChangePanel's Successfully_LoggedIN branch
        // once the sweep passes.
        buttonName = "Successfully_LoggedIN";
        // The balloon's tween component is removed so it stops moving.
        if (ballonRefrence.GetComponent<TweenPosition>())
        {
            Destroy(ballonRefrence.GetComponent<TweenPosition>());
        }
        // A login started from the win screen goes straight on to the pending share.
        if (gamewinInst != null && gamewinInst.activeInHierarchy)
        {
            loading.SetActive(false);

            HitButton = false;
            ShareOnFacebook();
        }
        else if (completeAnimation) 
        {

            // Called back from ChangePanel after the sweep: home is built in place of the hospital
            // and settings screens, which that branch destroyed.
            InstantiateHomeScreenPanel();
            HitButton = false;
            ControlWaveScreen();
        }
        else
        {
            // First call: starts the sweep that leads back here through ChangePanel.
            Invoke("StartAnimation", 0);
        }
    }
    #endregion

    /// <summary>
    /// Opens the popup that offers a boost for coins.
    /// </summary>
    /// <param name="FunctionName">Function name.</param>
    /// <param name="boostName">Boost name.</param>
    /// <param name="spriteName">Sprite name.</param>
    /// <param name="boostCost">Boost cost.</param>
    /// <param name="description">Description.</param>
    void BoostPurchasePopUp(string FunctionName, string boostName, string spriteName, string boostCost, string description)
    {
        // Built once; while BoostInst exists a second offer is ignored. Callers set time scale to
        // 0 before calling.
        if (BoostInst == null)
        {
            Board.SetActive(false);
            gameInst.SetActive(false);
            BoostInst = NGUITools.AddChild(Parent, BoostPopUp);
            BoostInst.transform.localPosition = new Vector3(0, 0, 900);
            BoostInst.name = "BoostPopUp";
            BoostInst.transform.FindChild("BoostName").GetComponent<UILabel>().text = boostName;
            BoostInst.transform.FindChild("Icon/Icon").GetComponent<UISprite>().spriteName = spriteName;
            BoostInst.transform.FindChild("Icon/Icon").GetComponent<UISprite>().MakePixelPerfect();
            BoostInst.transform.FindChild("Text").GetComponent<UILabel>().text = description;   
            BoostInst.transform.FindChild("Cost").GetComponent<UILabel>().text = boostCost;
            SetTargetFunction(BoostInst);
            // boostPurchase makes the next UpdateLabels call outside play show the purchase
            // success popup.
            boostPurchase = true;
            gridType = "BoostsGrid";
            // The buy button calls FunctionName on this object, e.g. Buy_Bomb, because
            // SetTargetFunction has already pointed its target here.
            BoostInst.transform.FindChild("BuyButton").GetComponent<UIButtonMessage>().functionName = FunctionName;
        }
    }

    /// <summary>
    /// Makes a panel the current one and points its buttons at this object.
    /// </summary>
    /// <param name="panel">The panel.</param>
    void SetTargetFunction(GameObject panel)
    {
        // previousPanel takes the old current panel, which StartAnimation requires to be non-null
        // before it switches colliders off.
        previousPanel = currentPanel;
        currentPanel = panel;
        buttonMessages = panel.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage B in buttonMessages)
        {
            // Every button in the panel now sends its function name to this object, so each
            // function name must match a method of this class.
            B.target = gameObject;
        }
        if (panel.name == "Home")
        {
            // Started by name. StopAllCoroutines, which the level map and timeout paths call, also
            // cancels it before its 0.8-second wait ends.
            StartCoroutine("ShowAlerts");
        }
    }

    /// <summary>
    /// Cancels the boost purchase.
    /// </summary>
    void CancelBoostPurchase()
    {
        // Undoes the time freeze set by the boost buttons and returns to the game screen.
        Time.timeScale = 1;
        Board.SetActive(true);
        boostPurchase = false;
        gameInst.SetActive(true);
        previousPanel = currentPanel;
        currentPanel = gameInst;
        GameObject.Destroy(BoostInst);
    }

    /// <summary>
    /// Instantiates the home screen panel.
    /// </summary>
    public void InstantiateHomeScreenPanel()
    {
        // Builds a new Home on every call; callers remove the old one through InactiveObjects,
        // OnTweenComplete or the destroy steps in ChangePanel.
        backgrounds.SetActive(true);

        if (!Splash.activeInHierarchy) { 
            Splash.SetActive(true);
		} 
        if (!gameTitle.activeInHierarchy)
        {
            gameTitle.SetActive(true);
        }
        HitButton = false;
       
        homeInst = NGUITools.AddChild(Parent, Home); 
        homeInst.transform.localPosition = new Vector3(0, 0, 900);
        homeInst.name = "Home";    
        SetTargetFunction(homeInst);
        // From here the home screen's Loader is the shared loader.
        loading = homeInst.transform.FindChild("Loader").gameObject;
        loading.SetActive(false);
        ControlWaveScreen();
    }

    /// <summary>
    /// Runs 0.8 seconds after home appears; SHOW_ALERT counts home visits and is saved at once.
    /// </summary>
    IEnumerator ShowAlerts()
    {
        yield return new WaitForSeconds(0.8f);

        GameData.SHOW_ALERT++;

        GameData.Instance.SaveData();

        // Every third failure shows the store hint and restarts the failure count. The != 0 test
        // is needed because 0 % 3 is also 0.
        if (GameData.GAME_FAILED_ALERT != 0 && (GameData.GAME_FAILED_ALERT % 3) == 0 && currentPanel.name == "Home")
        {
            Refrence.ShowAlerts("Buy more Power Ups to Score more, Navigate to store and increase your chances to win the game.", true, false);

            GameData.GAME_FAILED_ALERT = 0;

            GameData.Instance.SaveData();
        }
        else if (GameData.SHOW_ALERT % 5 == 0 && currentPanel.name == "Home")
        {
            // Every fifth home visit shows the next tip in turn; count wraps from 4 back to 1, so
            // three tips cycle.
            if (count == 1)
            {
                Refrence.ShowAlerts("Check out the leaderboard to see how your hospital is doing.", true, false);
            }
            else if (count == 2)
            {
                Refrence.ShowAlerts("Keep checking the Miracle Wheel to win exciting bonuses.", true, false);
            }
            else if (count == 3)
            {
                Refrence.ShowAlerts("Share the app among your friends and help spread the miracle.", true, false);
            }
            // The tip popup becomes current so Escape can close it.
            currentPanel = Refrence.popup_created;

            count++;

            if (count == 4)
            {
                count = 1;
            }
        }
    }

    /// <summary>
    /// Opens the hospital list.
    /// </summary>
    public void OpenHospitalList()
    {
        // Opens when a hospital was already shown or a state has just been picked; otherwise the
        // player is asked for a state first.
        if (Hospital_Name.GetComponentInChildren<UILabel>().text != "Choose your Hospital" ||
            stateSelected)
        {
            FillHospitalName();
            // More than one hospital opens the scrolling list; a state with a single hospital
            // selects it directly.
            if (hospitalsName.Count > 1)
            {
                FillData(hospitalsName, hospitalsID, "SelectHospital");
            }
            else
            {  
                // The only hospital is written into the label in the chosen color.
                Hospital_Name.GetComponentInChildren<UILabel>().text = hospitalsName[0];

                Hospital_Name.GetComponentInChildren<UILabel>().color = new Color32(0, 76, 106, 255);
                
                if (api_general.HospitalIDInfo.ContainsKey(hospitalsName[0]))
                {
                    stateSelected = false;
                    hospitalsID.Add(api_general.HospitalIDInfo[hospitalsName[0]]);
                    // int.TryParse writes 0 when the id is not a number, which this class treats
                    // as no hospital chosen.
                    int.TryParse(hospitalsID[0], out GameData.hospital_id);
                    
                    GameData.Instance.SaveData();
                }

                selectedHospital = hospitalsName[0];
            }
        }
        else if(!stateSelected)
        {
            Refrence.popup_call("Choose your State/Province first.", true, false, "popup_created");
        }
    }


    /// <summary>
    /// Opens the state list.
    /// </summary>
    void OpenStateList()
    {
        // Each row of the state list gets its id from the ID list at the same index.
        FillData(hospitalsState, ID, "SelectState");
    }

    /// <summary>
    /// Fills the data.
    /// </summary>
    /// <param name="labels">The rows' texts.</param>
    /// <param name="ids">The rows' ids.</param>
    /// <param name="name">Name.</param>
    void FillData(List<string> labels, List<string> ids, string name)
    {
        // Built only once; while listInst exists further calls are ignored. labels and ids must be
        // the same length, since ids[i] is read for each label.
        if (listInst == null)
        {
            listInst = NGUITools.AddChild(Parent, scroll_List);
            listInst.transform.localPosition = new Vector3(0, 0, 900);
            listInst.name = name;
            GameObject Grid = listInst.transform.FindChild("Scroll View/Grid").gameObject;

            float CellHeight = Grid.GetComponent<UIGrid>().cellHeight;
            float OriginalY = 0;


			// Removes the grid's first child before the rows are added.
			if(Grid.transform.childCount > 0)
				Destroy(Grid.transform.GetChild(0).gameObject);

            // Rows are stacked downward one cell apart: with a cell height of 80 they sit at y =
            // 0, -80, -160.
            for (int i = 0; i < labels.Count; i++)
            {
                GameObject B = NGUITools.AddChild(Grid, filldata);
                B.GetComponent<UIStretch>().uiCamera = Parent.camera;
                B.GetComponent<UIStretch>().container = scroll_List;

                // The row's object name carries the id, which OnListPicked parses.
                B.name = ids[i];
                B.GetComponentInChildren<UILabel>().text = labels[i];
                B.transform.localPosition = new Vector3(0, OriginalY, 0);
                OriginalY -= CellHeight;
            }
            // Set once the rows are in, so their buttons report to this object too.
            SetTargetFunction(listInst);
        }
    }

    /// <summary>
    /// Takes the pick of a row of the state or hospital list and gives back the hospital panel.
    /// </summary>
    void OnListPicked(GameObject row)
    {
        // The list's object name tells which list the row came from.
        string picked = row.GetComponentInChildren<UILabel>().text;
        if (listInst.name == "SelectState")
        {
            // A new state resets the hospital label to its placeholder and sets stateSelected so
            // the hospital list may open.
            State_Name.GetComponent<UILabel>().text = selectedState = picked;
            Hospital_Name.GetComponent<UILabel>().text = "Choose your Hospital";
            stateSelected = true;
        }
        else
        {
            Hospital_Name.GetComponent<UILabel>().text = selectedHospital = picked;
            // The chosen row's name is parsed as the hospital id; a non-number gives 0.
            int.TryParse(row.name, out GameData.hospital_id);
        }
        CancelSelection();
    }

    /// <summary>
    /// Fills the name of the hospital.
    /// </summary>
    public void FillHospitalName()
    {
        // hospitalsName becomes the list stored in _DATA for the state, the same list object
        // rather than a copy; hospitalsID is rebuilt from it.
        hospitalsID.Clear();
        if (_DATA.ContainsKey(selectedState))
        {
            hospitalsName = _DATA[selectedState];

            for (int i = 0; i < hospitalsName.Count; i++)
            {
                // A name without an entry in HospitalIDInfo adds no id.
                if (api_general.HospitalIDInfo.ContainsKey(hospitalsName[i]))
                {
                    hospitalsID.Add(api_general.HospitalIDInfo[hospitalsName[i]]);
                }
            }
        }
        else
        {
            SendLog.Log("not _DATA", null);
        }
    }

    /// <summary>
    /// Goes on from the hospital choice once a state and a hospital are picked.
    /// </summary>
    public void ProceedNext()
    {
        // Also reached from ChangePanel's Next branch after the sweep; the first call starts the
        // server work and the sweep, the second builds home.
        buttonName = "Next";
        if (State_Name.GetComponent<UILabel>().text == selectedState &&
            Hospital_Name.GetComponent<UILabel>().text == selectedHospital)
        {
            // The pick is saved before any server call, so it survives even if that call fails.
            GameData.hospital_name = selectedHospital;
            GameData.hospital_state = selectedState;
            GameData.Instance.SaveData();
            loading.SetActive(true);
            stop = true;
            HitButton = false;
            StartCoroutine(Loader_Timer());
            // Only before the server call has finished: no token and no Facebook session starts a
            // device-token login, a saved token changes the hospital on the server. With no token
            // but a Facebook session no call is started here.
            if (!CheckAPI)
            {
                if (GameData.accessToken == null || GameData.accessToken == string.Empty)
                {
                    if (!FB.IsLoggedIn)
                    {
                        StartCoroutine(api_general.device_Token_LoginWait());
                    }
                }
                else
                {
                    StartCoroutine(api_general.change_hospital());
                }
            }
            // Once the call is done and the sweep has passed, home is built.
            if (completeAnimation && CheckAPI)
            {
                CheckAPI = false;
                InstantiateHomeScreenPanel();
                ControlWaveScreen();
            }
            else if (CheckAPI && !completeAnimation && !HitButton)
            {
                // Call done but no sweep yet: starts one, whose ChangePanel Next branch destroys
                // the hospital screen and calls this again.
                HitButton = true;
                StartAnimation();
            }
        }
        else
        {
            Refrence.popup_call("Please Choose your State/Province and Hospital.", true, false, "popup_created");
        }
    }

    /// <summary>
    /// Settings are hidden, not destroyed, so BackFromCredits can show them again.
    /// </summary>
    private void OnCreditScreenPressed()
    {
        settingInst.SetActive(false);
        ScreenInst = NGUITools.AddChild(Parent, creditsScreen);
        ScreenInst.transform.localPosition = new Vector3(0, 0, 900);
        ScreenInst.name = "Credits";
        SetTargetFunction(ScreenInst);
    }


    private void BackFromCredits()
    {
        GameObject.Destroy(ScreenInst);
        // Settings become current again without a sweep.
        settingInst.SetActive(true);
        currentPanel = settingInst;    
    }

    /// <summary>
    /// Ons the setting pressed.
    /// </summary>
    void OnSettingPressed()
    {
        // Same two-stage pattern as the other menu buttons: start the sweep, then build when
        // ChangePanel calls back.
        buttonName = "Setting";
        if (completeAnimation)
        {
            if (settingInst == null)
            {
                // Removes home and hides splash and title before the settings screen appears.
                InactiveObjects();
                settingInst = NGUITools.AddChild(Parent, Setting);
                settingInst.transform.localPosition = new Vector3(0, 0, 900);                
                settingInst.name = "Setting";
                SetTargetFunction(settingInst);
                
                UISlider _MusicProgressBar = settingInst.transform.FindChild("MusicProgressBar").GetComponent<UISlider>();
                UISlider _SettingProgressBar = settingInst.transform.FindChild("SettingProgressBar").GetComponent<UISlider>();

                // The sliders start from the current music and effects volumes.
                _MusicProgressBar.value = AudioHandler.Instance.BackVolume;
                _SettingProgressBar.value = AudioHandler.Instance.FX_Volume;

                _predTog = settingInst.transform.FindChild("HintsCheck").GetComponent<UIToggle>();

                loading = settingInst.transform.FindChild("Loader").gameObject;
                loading.SetActive(false);
                // Lets the first toggle change through to TogglePredictions.
                PausePressedState = false;
                if (PredictionsOn)
                {
                    _predTog.value = true;
                    _predTog.startsChecked = true;
                }
                else
                {
                    _predTog.value = false;
                    _predTog.startsChecked = false;
                }
                // The handler is added to the newly built toggle each time the settings screen is
                // created.
                EventDelegate.Add(_predTog.onChange, TogglePredictions);

                LogoutButton = settingInst.transform.FindChild("LogoutButton").gameObject;
                LoginButton = settingInst.transform.FindChild("LoginButton").gameObject;

                // Shows logout with a Facebook session and login without one.
                if (FB.IsLoggedIn)
                {
                    LogoutButton.SetActive(true);
                    LoginButton.SetActive(false);
                }
                else
                {
                    LogoutButton.SetActive(false);
                    LoginButton.SetActive(true);
                }
                HitButton = false;
                ControlWaveScreen();
            }
        }
        else if(!HitButton)
        {
            HitButton = true;
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// Settings are hidden, not destroyed; the Escape handler finds settingInst and closes the
    /// tutorial rather than offering to quit.
    /// </summary>
    private void TutorialPanel()
    {
        settingInst.SetActive(false);
        Splash.SetActive(true);
        backgrounds.SetActive(true);
        TutorialUI.SetActive(true);
        currentPanel = TutorialUI;
    }

    /// <summary>
    /// Guarded by HitButton so a second tap during the transition is ignored.
    /// </summary>
    void ActivateLevelMapPanel()
    {
        if (!HitButton)
        {
            HitButton = true;
            // Kills every running HOTween, then resets both waves before the level wave sweeps up.
            HOTween.Kill();          
            levelWave.transform.localPosition = new Vector3(levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);
            BtmToTopWave.transform.localPosition = new Vector3(BtmToTopWave.transform.localPosition.x, 
                                                               CanvasHeightHandler.ScreenHeight + waveHeight / 3.5f, BtmToTopWave.transform.localPosition.z);
            HOTween.To(levelWave.transform, 3f, new TweenParms().Prop("localPosition", new Vector3(0, 1600f, 0f)));
            levelWave_CurrentPosition = - levelWave_CurrentPosition;
            // Stops every coroutine on this object, including loader timers and ShowAlerts, before
            // the transition timeline starts.
            StopAllCoroutines();
            StartCoroutine(ResetWavePosition());
        }
    }

    /// <summary>
    /// Moves the camera to the level map view and makes the map the current panel in place of home.
    /// </summary>
    void ActivateLevelMap()
    {
        HitButton = false;
        rootCamera.transform.localPosition = new Vector3(-453.1711f, 2470.021f, 0f);
        levelMap.SetActive(true);
        GameData.LevelMapOpened = true;
		previousPanel = currentPanel;
        currentPanel = levelMap;
        homeInst.SetActive(false);
        Splash.SetActive(false);
        backgrounds.SetActive(false);
    }

    public void DeactivateLevelMapPanel()
    {
        // Reverse trip: the level wave sweeps up and ReResetWavePosition returns to home behind
        // it.
        HOTween.To(levelWave.transform, 3f, new TweenParms().Prop("localPosition", new Vector3(0, 1600f, 0f)));
        StopAllCoroutines();
        StartCoroutine(ReResetWavePosition());
    }

    void DeactivateLevelMap()
    {
        rootCamera.transform.localPosition = new Vector3(-913.7336f, 0f, 0f);
        // Camera depth goes back to 0 here; the map timelines raise it to 2.
        gameObject.GetComponentInChildren<Camera>().depth = 0f;
        levelMap.SetActive(false);
        ballonRefrence.startMoving = false;
        
        Splash.SetActive(true);
        backgrounds.SetActive(true);
        gameTitle.SetActive(true);
        rootCamera.transform.position = new Vector3(-913.7338f, 0f, 0f);
    }
    /// <summary>
    /// The balloon only starts moving while the map is shown.
    /// </summary>
    void BallonMovement()
    {
        if (levelMap.activeInHierarchy)
        {
            ballonRefrence.startMoving = true;
        }
    }

    /// <summary>
    /// Timeline of the trip to the map: at 0.65 s the map is shown, 0.8 s later the camera depth
    /// rises to 2, 0.05 s later the balloon moves, and after 1.5 s more the wave is parked again.
    /// </summary>
    IEnumerator ResetWavePosition()
    {
        yield return new WaitForSeconds(0.65f);
        ActivateLevelMap();
        yield return new WaitForSeconds(0.8f);
        gameObject.GetComponentInChildren<Camera>().depth = 2f;
        yield return new WaitForSeconds(0.05f);
        BallonMovement();
        yield return new WaitForSeconds(1.5f);
        levelWave.transform.localPosition = new Vector3(levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);
    }

    /// <summary>
    /// At 0.65 s the map closes, and 0.7 s later OnStartPressed runs and the wave is parked.
    /// </summary>
    IEnumerator ReResetWavePosition()
    {
        yield return new WaitForSeconds(0.65f);
        DeactivateLevelMap();
        yield return new WaitForSeconds(0.7f);
        OnStartPressed();
        levelWave.transform.localPosition = new Vector3(levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);
    }

    /// <summary>
    /// At 0.65 s the map is swapped for home, and 1.45 s later the wave is parked.
    /// </summary>
    IEnumerator BackPressed()
    {
        yield return new WaitForSeconds(0.65f);
        DeactivateLevelBack();
        yield return new WaitForSeconds(1.45f);
        levelWave.transform.localPosition = new Vector3(levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);
    }
    void DeactivateLevelBack()
    {
        rootCamera.transform.localPosition = new Vector3(-913.7336f, 0f, 0f);
        levelMap.SetActive(false);
        Splash.SetActive(true);
        backgrounds.SetActive(true); 
        gameTitle.SetActive(true);
        // Home is shown again if it still exists, or built anew.
        if (homeInst != null)
        {
            homeInst.SetActive(true);
        }
        else
        {
            InstantiateHomeScreenPanel();
        }
        previousPanel = currentPanel;
        currentPanel = homeInst;
        HitButton = false;
        gameObject.GetComponentInChildren<Camera>().depth = 0f;
        // Home alerts run again as on any home visit.
        StartCoroutine("ShowAlerts");
    }

    /// <summary>
    /// Back from the map: zoom out first, then sweep home once the zoom is done.
    /// </summary>
    void LevelMapBackButtonPressed()
    {
        if (!HitButton)
        {
            HitButton = true;
            HOTween.Kill();
            levelWave.transform.localPosition = new Vector3(levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);
            BtmToTopWave.transform.localPosition = new Vector3(BtmToTopWave.transform.localPosition.x, 
                                                               CanvasHeightHandler.ScreenHeight + waveHeight/3.5f, BtmToTopWave.transform.localPosition.z);
            GameData.Instance.SaveData();
            // Asks the map to zoom out; OnLevelMapBackButtonEvent waits for the result.
            levelMap.SendMessage("OnPinchZoomingOut", SendMessageOptions.DontRequireReceiver);
            StartCoroutine(OnLevelMapBackButtonEvent());
        }
    }

    IEnumerator OnLevelMapBackButtonEvent()
    {
        // Waits until the camera's orthographic size reaches 0.98, i.e. the zoom-out has finished.
        while (rootCamera.camera.orthographicSize < 0.98f) {
            yield return null;
        }

        levelWave.transform.localPosition = new Vector3(levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);
        HOTween.To(levelWave.transform, 3f, new TweenParms().Prop("localPosition", new Vector3(0, 1600f, 0f)));
        levelWave_CurrentPosition = -levelWave_CurrentPosition;
        DeActivateBackButton();
        // Stops all coroutines, this one included once it yields, before BackPressed runs the home
        // timeline.
        StopAllCoroutines();
        StartCoroutine(BackPressed());
    }

    public void ActivateBackButton()
    {
        levelTop.SetActive(true);
        // Sets alpha to 0 at once, then fades the back button in over 0.5 seconds.
        TweenAlpha.Begin(levelTop, 0f, 0f);
        TweenAlpha.Begin(levelTop, 0.5f, 1f);
    }
    public void DeActivateBackButton()
    {
        TweenAlpha.Begin(levelTop, 0.5f, 0f);       
        // Fades out over 0.5 seconds, and Deactivate switches the object off when the fade ends.
        Invoke("Deactivate", 0.5f);
    }
    void Deactivate()
    {
        levelTop.SetActive(false);
    }

    public void DeActivateBackButtonCollider()
    {
        levelTop.GetComponentInChildren<BoxCollider>().enabled = false;
    }
    public void ActivateBackButtonCollider()
    {
        levelTop.GetComponentInChildren<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Ons the login logout button pressed.
    /// </summary>
    void LoginLogoutButtonPressed()
    {
        // Acts on whichever of the two buttons is showing.
        if (LoginButton.activeInHierarchy)
        {
            // Cleared so OnStartSplashPressed starts a sweep instead of building at once;
            // hospitalBack makes that screen's Back return to settings.
            completeAnimation = false;

            hospitalBack = "Setting";
            OnStartSplashPressed();
        }
        else if (LogoutButton.activeInHierarchy)
        {
            hospitalBack = "Start";
            // The logout button's collider is disabled so it cannot be pressed again while the
            // logout call runs.
            LogoutButton.GetComponentInChildren<BoxCollider>().enabled = false;
            StartCoroutine(api_general.logout_api());
        }
    }

    /// <summary>
    /// Goes on after a logout: the notice, and the saved data wiped.
    /// </summary>
    public void Successful_Logout()
    {
        // Shows the notice only if no popup_created exists yet; the lines below look it up by that
        // name.
        if (!GameObject.Find("popup_created")) {
		 
        	   Refrence.popup_call("Logout Successfully Done", true, false, "popup_created");
		}    
        ballonRefrence.transform.localPosition = new Vector3(-175.4f, 261.2884f, 0);
        Destroy(ballonRefrence.GetComponent<TweenPosition>());

		// Local data is wiped before the popup's close button is rewired.
		ResetStaticVariables ();
	
        (GameObject.Find("popup_created").transform.FindChild("cross_btn").GetComponent<UIButtonMessage>()).target = gameObject;
        (GameObject.Find("popup_created").transform.FindChild("cross_btn").GetComponent<UIButtonMessage>()).functionName = "LogoutButtonAction";
    }

    /// <summary>
    /// With settings open, every settings button is disabled and the player is sent to the hospital
    /// choice; otherwise the loading scene is reloaded.
    /// </summary>
    private void LogoutButtonAction()
    {
        GameObject.Destroy(GameObject.Find("popup_created"));
        if (settingInst)
        {
            BoxCollider[] _colliderOff = settingInst.GetComponentsInChildren<BoxCollider>();

            foreach (BoxCollider B in _colliderOff)
            {
                B.enabled = false;
            }
			LogoutButton.SetActive(false);
			LoginButton.SetActive(true);
			// The login button is shown but left inactive while the hospital flow starts.
			LoginButton.GetComponent<BoxCollider>().enabled = false;
			hospitalBack = "Start";
			currentPanel = Splash;
			OnStartSplashPressed();
        }
        else
        {
            Application.LoadLevel("loading_scene");             
        }

        if (loading.activeInHierarchy) 
        {
            loading.SetActive(false);
        }

        hospitalBack = "Start";
    }

    private void ResetStaticVariables()
    {      
		count = 1;
        prizeName = string.Empty;   
        // Deletes all saved prefs first, then writes back the defaults below.
        PlayerPrefs.DeleteAll(); 
        GameData.TOTAL_SCORE = 0;
        GameData.HIGH_SCORE = 0;
        GameData.GAME_SCORE = 0;
        GameData.TOTAL_COINS = 0;
        GameData.GAME_COINS = 0;                 
        GameData.Badges_Rank = 0;                
        GameData.CURR_MULTIPLIER = 0.034f;                 
        GameData.HAS_TURNED_THE_WHEEL = false;                  
        GameData.CALL_FROM_SERVER = false;
        GameData.BOOST_EQUIPPED = false;
        GameData.HAS_USED_THE_POWERUP = false;
        // Logout leaves the debugging flag set to true.
        GameData.IS_DEBUGGING_BUILD = true;
        GameData.LevelMapOpened = false;
        Store.SceneLoaded = false;

        GameData.BOOST_BIGGER_BLAST_COUNT = 0;
        GameData.BOOST_FREEZE_TIME_COUNT = 0;
        GameData.BOOST_MULTIPLIER_COUNT = 0;
        GameData.BOOST_BOMB_COUNT = 0;

        GameData.ANIMATION_PLAYED = 0;

        GameData.POWERUP_BIGGER_BLAST_COUNT = 0;
        GameData.POWERUP_FREEZE_TIME_COUNT = 0;
        GameData.POWERUP_MULTIPLIER_COUNT = 0;

        GameData.BOOST_ILLEGALSWIPE_COUNT = 0;          

        GameData.TUTORIAL_DONE = 0;

        GameData.CurrentPlayingLevel = 1;

        GameData.CurrentGameTimeLimit = 60;

        GamePlayUI.totalCount = 0;

        GameData.WHEEL_TURN_TIME = string.Empty;
        GameData.POWERUP_USED_TIME = string.Empty;

		GameData.fb_name = string.Empty;
		GameData.fb_email = string.Empty;
		GameData.hospital_name = string.Empty;
		GameData.hospital_state = string.Empty;
		Store.testing = 1;
		GameData.hospital_id = 0;
		GameData.accessToken = null;
		GameData.pushStatus = 0;
		GameData.new_reg = 0;

		GameData.SHOW_ALERT = 0;
		GameData.GAME_FAILED_ALERT = 0;

		GameData.LEVEL_CLEARED = 0;

		GameData.FirstAnimationPlayed = 0;

        GameData.CurrentLevelTargetScore = 1000;
        GameData.CurrentLevelMovesCount = 50;

        // Saved, re-initialized and saved again, so the stored data matches the reset values.
        GameData.Instance.SaveData();
        GameData.Instance.Init();
        GameData.Instance.SaveData();

        // The static flags shared with other scripts go back to their start values.
        IsMoveFinished = true;
        IsGameInProgress = true;
		PredictionsOn = true;
		Hit_Leaderboard = false;
		Hit_Hospital = false;
		HitButton = false;
    }
    /// <summary>
    /// Opens the leaderboard.
    /// </summary>
    public void OnLeaderBoardPressed()
    {
        // Opening from a visible win or fail screen uses a separate name so Back returns there.
        if ((gamewinInst != null && gamewinInst.activeInHierarchy) || (gameoverInst != null && gameoverInst.activeInHierarchy))
        {
            buttonName = "GameWinLeaderBoard";
        }
        else
        {
            buttonName = "LeaderBoard";
        }

        // Without data it shows the loader, empties both lists and fetches them; Hit_Leaderboard
        // then lets a later call go on.
        if (!Hit_Leaderboard)
        {
            loading.SetActive(true);
            stop = true;
            StartCoroutine(Loader_Timer());
            api_general.hospital_leaderboard = new List<leaderboard_class>();
            api_general.user_leaderboard = new List<leaderboard_class>();
            StartCoroutine(api_general.leaderboard());
        }

        // Data ready and sweep passed: builds the board once.
        if (completeAnimation && Hit_Leaderboard)
        {
            if (leaderBoardInst == null && Hit_Leaderboard)
            {
                // The win or fail screen is hidden, not destroyed, so OnGameWinBack can show it
                // again.
                if ((gamewinInst != null && gamewinInst.activeInHierarchy) || (gameoverInst != null && gameoverInst.activeInHierarchy))
                {
                    if (panelName == "GameWin")
                    {
                        gamewinInst.SetActive(false);
                    }
                    else
                    {
                        gameoverInst.SetActive(false);
                    }
                }
                else
                {
                    InactiveObjects();
                }

                // Cleared so the next visit fetches fresh data.
                Hit_Leaderboard = false;
                leaderBoardInst = NGUITools.AddChild(Parent, leaderBoard);
                HitButton = false;
                leaderBoardInst.transform.localPosition = new Vector3(0, 0, 900);

                if (buttonName == "LeaderBoard")
                {
                    leaderBoardInst.name = "LeaderBoard";
                }
                else
                {
                    leaderBoardInst.name = "GameWinLeaderBoard";
                }

                SetTargetFunction(leaderBoardInst);

                // From the win or fail screen, Back is rewired to OnGameWinBack.
                if (buttonName == "GameWinLeaderBoard")
                {
                    leaderBoardInst.transform.Find("BackButton").GetComponent<UIButtonMessage>().functionName = "OnGameWinBack";
                }

				// A total above zero gets grouped digits and a suffix; zero is written as "0
				// Points".
				if (GameData.TOTAL_SCORE > 0)
				{
					CoinsSepratedByComma(GameData.TOTAL_SCORE.ToString(),leaderBoardInst.transform.FindChild("Score/Value").GetComponent<UILabel>());
                } 
				else 
				{
					leaderBoardInst.transform.FindChild("Score/Value").GetComponent<UILabel>().text = GameData.TOTAL_SCORE + " Points";
				}

                ControlWaveScreen();

                FlurryAgent.Instance.logEvent("Leaderboard_Open");

                // Hospital view is the default tab, so its sprite starts enlarged.
                selectHospital = leaderBoardInst.transform.FindChild("Options/1/HospitalWise").GetComponent<UISprite>();
                selectGlobal = leaderBoardInst.transform.FindChild("Options/2/GlobalWise").GetComponent<UISprite>();

                selectHospital.spriteName = "OptionsHospitalWise-BIG";
                selectHospital.MakePixelPerfect();

                leaderboardScroll = leaderBoardInst.transform.FindChild("LeaderboardScroll").gameObject;
                // The second assignment below replaces this one; the drag area ends up driving the
                // first child's scroll view.
                leaderboardScroll.GetComponent<UIDragScrollView>().scrollView = leaderBoardInst.GetComponent<UIScrollView>();

                activeScroll = leaderBoardInst.transform.FindChild("LeaderboardScroll").GetChild(0).gameObject;
                leaderboardScroll.GetComponent<UIDragScrollView>().scrollView = activeScroll.GetComponent<UIScrollView>();

                // The hospitalScroll field now points at the board's own scroll, which the tabs
                // rename to switch between lists.
                hospitalScroll = leaderBoardInst.transform.FindChild("LeaderboardScroll/Hospital_Scroll").gameObject;
                Fill_Leaderboard_Data(hospitalScroll, leaderboard_Data);
            }
        }
        else if (Hit_Leaderboard && !HitButton)
        {
            HitButton = true;
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// Fills a leaderboard scroll with the top 10 of the list that the scroll's name selects.
    /// </summary>
    /// <param name="scroll">The scroll.</param>
    /// <param name="rowPrefab">The row prefab.</param>
    public void Fill_Leaderboard_Data(GameObject scroll, GameObject rowPrefab)
    {
        // The mode is read from the name of the shared hospitalScroll object, which
        // InstantiateLeaderboardScroll renames; lists longer than 10 are cut to 10, so 23 entries
        // show 10 and 4 show 4.
        if (hospitalScroll.name == "Hospital_Scroll")
        {
            if (api_general.hospital_leaderboard.Count > 10)
            {
                FillDataInChildern(scroll, 10, rowPrefab);
            }
            else
            {
                FillDataInChildern(scroll, api_general.hospital_leaderboard.Count, rowPrefab);
            }
        }
        else
        {
            if (api_general.user_leaderboard.Count > 10)
            {
                FillDataInChildern(scroll, 10, rowPrefab);
            }
            else
            {
                FillDataInChildern(scroll, api_general.user_leaderboard.Count, rowPrefab);
            }
        }
    }

    /// <summary>
    /// Fills the data in childern.
    /// </summary>
    /// <param name="scroll">The scroll.</param>
    /// <param name="rowCount">The number of rows.</param>
    /// <param name="rowPrefab">The row prefab.</param>
    void FillDataInChildern(GameObject scroll, int rowCount, GameObject rowPrefab)
    {
        // Rows go into the scroll's first child grid, stacked downward one cell height apart.
        float OriginalY = 0;
        float CellHeight = scroll.transform.GetChild(0).GetComponent<UIGrid>().cellHeight;

		// Old rows are destroyed first; Destroy takes effect at the end of the frame.
		if(scroll.transform.GetChild(0).childCount > 0)
		{
			foreach (Transform bulk in scroll.transform.GetChild(0))
			{
				Destroy(bulk.gameObject);
			}
		}

        for (int i = 0; i < rowCount; i++)
        {
            dataInst = NGUITools.AddChild(scroll.transform.GetChild(0).gameObject, rowPrefab);
            dataInst.transform.localPosition = new Vector3(0, OriginalY, 0);
            
            dataInst.transform.FindChild("Line").GetComponent<UIStretch>().uiCamera = Parent.camera;
            dataInst.transform.FindChild("Line").GetComponent<UIStretch>().container = leaderBoardInst;

            dataInst.transform.FindChild("Points").GetComponent<UIStretch>().container = leaderBoardInst;
            dataInst.transform.FindChild("HospitalName").GetComponent<UIStretch>().container = leaderBoardInst;

            // Columns scale with screen width: with a width of 720, name at -281.25, number at
            // about -338 and points at about 318.6.
            dataInst.transform.FindChild("HospitalName").localPosition = new Vector3(-CanvasHeightHandler.ScreenWidth / 2.56f, 0, 0);
            dataInst.transform.FindChild("Number").localPosition = new Vector3(- CanvasHeightHandler.ScreenWidth/ 2.13f, 0, 0);
            dataInst.transform.FindChild("Points").localPosition = new Vector3(CanvasHeightHandler.ScreenWidth/2.26f, 0, 0);

            OriginalY -= CellHeight;

            // Hospital rows read hospital_leaderboard and other rows user_leaderboard; the number
            // column counts from "1.".
            if (scroll.name == "Hospital_Scroll")
            {
                dataInst.transform.FindChild("HospitalName").GetComponent<UILabel>().text = api_general.hospital_leaderboard[i]._name;
                CoinsSepratedByComma(api_general.hospital_leaderboard[i].points, dataInst.transform.FindChild("Points").GetComponent<UILabel>()); 
                dataInst.transform.FindChild("Number").GetComponent<UILabel>().text = (i + 1) + ".";
            }
            else
            {
                dataInst.transform.FindChild("HospitalName").GetComponent<UILabel>().text = api_general.user_leaderboard[i]._name;           
                CoinsSepratedByComma(api_general.user_leaderboard[i].points, dataInst.transform.FindChild("Points").GetComponent<UILabel>()); 
                dataInst.transform.FindChild("Number").GetComponent<UILabel>().text = (i + 1) + ".";
            }
        }
    }

    /// <summary>
    /// Ons the global_ leader board pressed.
    /// </summary>
    void OnGlobal_LeaderBoardPressed()
    {
        // Only switches when the hospital list is showing; the same scroll object is renamed and
        // refilled.
        if (activeScroll.name == "Hospital_Scroll")
        {
            InstantiateLeaderboardScroll(hospitalScroll, activeScroll, "Global_Scroll", Global_Data);
        }
        selectGlobal.spriteName = "OptionsGlobal-BIG";
        selectHospital.spriteName = "OptionsHospitalWise";
        ChangeDimensions();
    }

    /// <summary>
    /// Ons the hospital_ leader board pressed.
    /// </summary>
    void OnHospital_LeaderBoardPressed()
    {
        // Only switches when the global list is showing.
        if (activeScroll.name == "Global_Scroll")
        {
            InstantiateLeaderboardScroll(hospitalScroll, activeScroll, "Hospital_Scroll", leaderboard_Data);
        }
        selectHospital.spriteName = "OptionsHospitalWise-BIG";
        selectGlobal.spriteName = "OptionsGlobal";

        ChangeDimensions();
    }

    /// <summary>
    /// Changes the dimensions.
    /// </summary>
    void ChangeDimensions()
    {
        selectHospital.MakePixelPerfect();
        selectGlobal.MakePixelPerfect();
    }

    /// <summary>
    /// Instantiates the leaderboard scroll.
    /// </summary>
    /// <param name="scroll">The scroll.</param>
    /// <param name="deleteScroll">Delete scroll.</param>
    /// <param name="scrollName">The scroll's new name.</param>
    /// <param name="rowPrefab">The row prefab.</param>
    void InstantiateLeaderboardScroll(GameObject scroll, GameObject deleteScroll, string scrollName, GameObject rowPrefab)
    {
        // Renames the shared scroll, makes it the active one and refills it; the new name decides
        // which list Fill_Leaderboard_Data reads.
        scroll.name = scrollName;
        activeScroll = scroll;
        Fill_Leaderboard_Data(scroll, rowPrefab);
    }


    /// <summary>
    /// Ons the store pressed.
    /// </summary>
    void OnStorePressed()
    {
        // Same two-stage pattern as settings; the store is built once per visit.
        buttonName = "Store";
        if (completeAnimation)
        {
            if (storeInst == null)
            {
                InactiveObjects();
                storeInst = NGUITools.AddChild(Parent, store);
                storeInst.name = "Store";
                storeInst.transform.localPosition = new Vector3(0, 0, 900);
                SetTargetFunction(storeInst);
                storeCoins = storeInst.transform.FindChild("Coins/Label").gameObject;
                loading = storeInst.transform.FindChild("Loader").gameObject;
                loading.SetActive(false);
                    selectCoins = storeInst.transform.FindChild("Options/1/Coin").GetComponent<UISprite>();
                    selectCombos = storeInst.transform.FindChild("Options/4/Combo").GetComponent<UISprite>();
                    selectBoosts = storeInst.transform.FindChild("Options/2/Boost").GetComponent<UISprite>();
                    selectPowerups = storeInst.transform.FindChild("Options/3/PowerUp").GetComponent<UISprite>();

				// Enlarges the coins tab to mark it as selected.
				selectCoins.transform.localScale = new Vector3(1.5f,1.5f,1.0f);
				    CoinsSepratedByComma(GameData.TOTAL_COINS.ToString(), storeCoins.GetComponent<UILabel>());
                 
                ControlWaveScreen();
                // storeGrid is the parent that the tab handlers search for the current grid.
                storeGrid = storeInst;
                HitButton = false;
                gridType = "CoinsGrid";
                FlurryAgent.Instance.logEvent("Store_Open");
            }
        }
        else if (!HitButton)
        {
            HitButton = true;
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// Ons the badges pressed.
    /// </summary>
    void OnBadgesPressed()
    {
        // Same two-stage pattern as the other menu buttons.
        buttonName = "Badges";
        if (completeAnimation)
        {
            if (badgesInst == null)
            {
                InactiveObjects();
                badgesInst = NGUITools.AddChild(Parent, Badges);
                badgesInst.name = "Badges";
                badgesInst.transform.localPosition = new Vector3(0, 0, 900);
                SetTargetFunction(badgesInst);
                badgeTexture = badgesInst.transform.FindChild("Options/Name").gameObject;
                // Found by name anywhere in the scene, so the first active object named Grid is
                // used.
                badgesGrid = GameObject.Find("Grid");

                // Each rank from 1 to 10 marks that many badges as earned; 0 or any other value
                // marks none.
                switch (GameData.Badges_Rank)
                {
                    case 1: SetBadgesStatus(1, badgesGrid);
                        break;
                    case 2: SetBadgesStatus(2, badgesGrid);
                        break;
                    case 3: SetBadgesStatus(3, badgesGrid);
                        break;
                    case 4: SetBadgesStatus(4, badgesGrid);
                        break;
                    case 5: SetBadgesStatus(5, badgesGrid);
                        break;
                    case 6: SetBadgesStatus(6, badgesGrid);
                        break;
                    case 7: SetBadgesStatus(7, badgesGrid);
                        break;
                    case 8: SetBadgesStatus(8, badgesGrid);
                        break;
                    case 9: SetBadgesStatus(9, badgesGrid);
                        break;
                    case 10: SetBadgesStatus(10, badgesGrid);
                      break;
                    default: break;
                }

                // Shows the texture of the highest badge reached.
                if (GameData.Badges_Rank > 0)
                {
                    badgeTexture.GetComponent<UITexture>().mainTexture = badgeTextures[GameData.Badges_Rank];
                    badgeTexture.GetComponent<UIWidget>().MakePixelPerfect();
                }

                HitButton = false;
                ControlWaveScreen();
            }
        }
        else if(!HitButton)
        {
            HitButton = true;
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// Marks grid children named 1 to earnedCount: a count of 3 sets badges 1, 2 and 3 to "Earned".
    /// </summary>
    private void SetBadgesStatus(int earnedCount, GameObject grid)
    {
        for (int i = 1; i <= earnedCount; i++)
        {
            grid.transform.FindChild(i.ToString()).FindChild("Points").GetComponent<UILabel>().text = "Earned";
        }
    }

    /// <summary>
    /// Ons the donate pressed.
    /// </summary>
    void OnDonatePressed()
    {               
        // Opens the donation page in the system browser and logs the event.
        Application.OpenURL("http://share.example/donate");
        FlurryAgent.Instance.logEvent("Donate");
    }

    void OnMoreInfoButtonPressed()
    {
        Application.OpenURL("http://charity.example/About");
        FlurryAgent.Instance.logEvent("dorlafen_site");
    }

    /// <summary>
    /// Toggles the predictions.
    /// </summary>
    public void TogglePredictions()
    {
        // While PausePressedState is set, one change is ignored; the flag is cleared either way.
        if (!PausePressedState)
        {
            PredictionsOn = _predTog.value;
        }
        PausePressedState = false;
    }

    /// <summary>
    /// Ons the wheel pressed.
    /// </summary>
    void OnWheelPressed()
    {
        // Same two-stage pattern; the wheel sets currentPanel itself and wires only its back
        // button here.
        buttonName = "Wheel";
        if (completeAnimation)
        {
            if (wheelInst == null)
            {
                InactiveObjects();
                wheelInst = NGUITools.AddChild(Parent, Wheel);          
                wheelInst.name = "Wheel";
                wheelInst.transform.localPosition = new Vector3(0, 0, 900);
				previousPanel = currentPanel;
        		currentPanel = wheelInst;
                MiraclewheelButton = wheelInst.transform.FindChild("TurnButton").gameObject;
                wheelButton = wheelInst.transform.FindChild("BackButton").gameObject;
                wheelInst.transform.FindChild("BackButton").GetComponent<UIButtonMessage>().target = gameObject;

                // After a turn the wheel is hidden and the timer and back button shown; before it
                // the wheel and turn button are shown and the back button hidden.
                if (GameData.HAS_TURNED_THE_WHEEL)
                {
                    wheelInst.GetComponent<WheelHandler>().WheelBase.SetActive(false);
                    wheelInst.GetComponent<WheelHandler>().TimerLabel.gameObject.SetActive(true);
                    MiraclewheelButton.SetActive(false);
                    wheelButton.SetActive(true);                    
                }
                else
                {
                    wheelButton.SetActive(false);
                    wheelInst.GetComponent<WheelHandler>().WheelBase.SetActive(true);
                    MiraclewheelButton.GetComponent<BoxCollider>().enabled = true;
                    wheelInst.GetComponent<WheelHandler>().TimerLabel.gameObject.SetActive(false);
                    MiraclewheelButton.SetActive(true);  
                } 
                HitButton = false;
                ControlWaveScreen();
            }
        }
        else if(!HitButton)
        {
            HitButton = true;
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// Gets the wheel prize.
    /// </summary>
    public void GetWheelPrize()
    {
        // Opens the prize screen once and grants the prize named by prizeName when the screen is
        // built.
        buttonName = "WheelPrize";
        if (completeAnimation)
        {
            if (prizeInst == null)
            {
                prizeInst = NGUITools.AddChild(Parent, wheelPrize);
                prizeInst.name = "WheelPrize";
                prizeInst.transform.localPosition = new Vector3(0, 0, 900);
                previousPanel = currentPanel;
                currentPanel = prizeInst;
                UISprite prize = prizeInst.transform.FindChild("PrizeName").GetComponent<UISprite>();
                
                if (prizeName == "Boosts")
                {
                    // Random.Range with ints excludes the upper bound, so boosts roll 1 to 5 and
                    // combos and power-ups roll 1 to 3.
                    Prize = UnityEngine.Random.Range(1, 6);
                    RandomPrize(Prize, "Boosts");
                    prize.spriteName = "IconBoosts";
                }
                else if (prizeName == "500coins")
                {
                    prize.spriteName = "IconCoinsFiveHundred";
                    UpdateWheelPrizeInventory(500);
                }
                else if (prizeName == "200coins")
                {
                    prize.spriteName = "IconCoinsTwoHundred";
                    UpdateWheelPrizeInventory(200);
                }
                else if (prizeName == "2000coins")
                {
                    prize.spriteName = "IconCoinsTwoThousand";
                    UpdateWheelPrizeInventory(2000);
                }
                else if (prizeName == "Combo")
                {
                    Prize = UnityEngine.Random.Range(1, 4);
                    RandomPrize(Prize, "Combos");
                    prize.spriteName = "IconCombo";
                }
                else if (prizeName == "PowerUp")
                {
                    Prize = UnityEngine.Random.Range(1, 4);
                    RandomPrize(Prize, "Power Up");
                    prize.spriteName = "IconPowerUp";
                }
                
                // Cleared so the next menu press animates again.
                completeAnimation = false;
                prize.MakePixelPerfect();
                prizeInst.transform.GetComponentInChildren<UIButtonMessage>().target = gameObject;
                ControlWaveScreen();
            }
        }
        else
        {
            // First call: the wave jumps to the negated target and the target flips, so
            // StartAnimation tweens it back to where it was. With a target of 1480 the wave starts
            // at -1480 and sweeps up to 1480.
            BtmToTopWave.transform.localPosition = new Vector3(0, -Wave_CurrentPosition, 900);
            Wave_CurrentPosition = -Wave_CurrentPosition;
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// Grants the prize that a roll of 1 to 5 picks from the kind named.
    /// </summary>
    /// <param name="prizeRoll">The roll.</param>
    /// <param name="name">Name.</param>
    void RandomPrize(int prizeRoll, string name)
    {
        // Rolls 1 to 3 pick per kind: boosts give 5 of one boost, combos give one of each boost
        // plus one power-up, power-ups give one power-up.
        if (prizeRoll == 1)
        {
            if (name == "Boosts")
            {                
                UpdateBiggerBlastBoost(5);
            }
            else if (name == "Combos")
            {
                UpdateBoosts();
                UpdateMultiplierPowerUp();
            }
            else if (name == "Power Up")
            {
                UpdateBiggerBlastPowerUp();
            }
        }
        else if (prizeRoll == 2)
        {
            if (name == "Boosts")
            {
                UpdateFreezeTimeBoost(5);
            }
            else if (name == "Combos")
            {
                UpdateBoosts();
                UpdateFreezeTimePowerUp();
            }
            else if (name == "Power Up")
            {
                UpdateFreezeTimePowerUp();
            }
        }
        else if (prizeRoll == 3)
        {
            if (name == "Boosts")
            {
                UpdateMultiplierBoost(5);
            }
            else if (name == "Combos")
            {
                UpdateBoosts();
                UpdateBiggerBlastPowerUp();
            }
            else if (name == "Power Up")
            {
                UpdateMultiplierPowerUp();
            }
        }
        else if (prizeRoll == 4)
        {
            // Rolls 4 and 5 ignore name; only the boosts roll reaches them.
            UpdateBombBoost(5);
        }
        else if (prizeRoll == 5)
        {
            UpdateIllegalBoost(5);
        }
    }
    
    /// <summary>
    /// Updates the boosts.
    /// </summary>
    void UpdateBoosts()
    {
        // One of each of the five boosts, each also reported to _callBack.
        UpdateBiggerBlastBoost(1);
        UpdateFreezeTimeBoost(1);
        UpdateMultiplierBoost(1);
        UpdateBombBoost(1);
        UpdateIllegalBoost(1);
    }

    /// <summary>
    /// Updates the wheel prize inventory.
    /// </summary>
    /// <param name="coinAmount">The coins won.</param>
    void UpdateWheelPrizeInventory(int coinAmount)
    {
        // Coins won are added to the saved total right away.
        GameData.TOTAL_COINS += coinAmount;
        GameData.Instance.SaveData();
    }

    /// <summary>
    /// Claims the prize.
    /// </summary>
    void ClaimPrize()
    {
        // Guarded by HitButton. Clearing prizeName means a later prize screen grants nothing until
        // the wheel sets it again.
        if (!HitButton)
        {
            HitButton = true;
            buttonName = "ClaimPrize";
            prizeName = string.Empty;
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// The pause toggle mutes or restores both music and effects; while PausePressedState is set
    /// one change is skipped.
    /// </summary>
    public void ToggleAudio()
    {
        if (_tog != null && _tog.value && !PausePressedState)
        {
            AudioHandler.Instance.ChangeGameMusicVolume(1f);
            AudioHandler.Instance.ChangeEffectsVolume(1f);
        }
        else if (_tog != null && !PausePressedState)
        {
            AudioHandler.Instance.ChangeGameMusicVolume(0f);
            AudioHandler.Instance.ChangeEffectsVolume(0f);
        }
        PausePressedState = false;
    }

    /// <summary>
    /// Ons the pause pressed.
    /// </summary>
    void OnPausePressed()
    {
        // Built once. Time scale 0 freezes the countdown and coroutines that wait on scaled time.
        if (pauseInst == null)
        {
            Time.timeScale = 0;
            gameInst.SetActive(false);
            pauseInst = NGUITools.AddChild(Parent, gamePause);
            pauseInst.transform.localPosition = new Vector3(0, 0, 900);
            pauseInst.name = "GamePause";
            _tog = pauseInst.GetComponentInChildren<UIToggle>();
            if (AudioHandler.Instance.BackVolume != 0f)
            {
                _tog.startsChecked = true;
                _tog.value = true;
            }
            else
            {
                _tog.startsChecked = false;
                _tog.value = false;
            }
            EventDelegate.Add(_tog.onChange, ToggleAudio);
            // Set after the toggle's value so the toggle's first change is ignored by ToggleAudio.
            PausePressedState = true;
            pausePanel = pauseInst;
            SetTargetFunction(pauseInst);
            Board.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the score.
    /// </summary>
    public void UpdateScore () {
		
        // Overwrites the coin total from the lifetime score: 10000 points at 0.034 gives 340
        // coins, and 680 while the multiplier is doubled.
        GameData.TOTAL_COINS = Mathf.FloorToInt(GameData.TOTAL_SCORE * GameData.CURR_MULTIPLIER);
	}

    /// <summary>
    /// Ons the game failed.
    /// </summary>
    void OnGameFailed()
    {
        // The fail screen is built once, and only while the splash is hidden; later calls just
        // show it again with an ad.
        buttonName = "GameFailed";
        if (gameoverInst == null && !Splash.activeInHierarchy)
        {
            GameStarted = false;

            if (achievementInst != null && achievementInst.activeInHierarchy)
            {
                Destroy(achievementInst);
            }
            ControlWaveScreen();
            gameoverInst = NGUITools.AddChild(Parent, gameOver);
            gameoverInst.transform.localPosition = new Vector3(0, 0, 900);
            gameoverInst.name = "GameFailed";
            panelName = "GameFailed";
			previousPanel = currentPanel;
        		currentPanel = gameoverInst;
            Board.SetActive(false);
            SetTargetFunction(gameoverInst);
            loading = gameoverInst.transform.FindChild("Loader").gameObject;
            loadingRef = loading;
            loading.SetActive(false);  
            // Buttons are found by name anywhere in the scene, so they must be unique and active
            // when this runs.
            UIButtonMessage _playButton = GameObject.Find("PlayButton").GetComponent<UIButtonMessage>();
            UIButtonMessage _endButton = GameObject.Find("EndButton").GetComponent<UIButtonMessage>();
            _playButton.target = gameObject;
            _endButton.target = gameObject;
            
            // The game screen is destroyed; OnTweenComplete builds a fresh one for the next game.
            Destroy(gameInst);
            GameData.Instance.SaveData();

            if (GameData.GAME_SCORE > 0)
            {
                CoinsSepratedByComma(GameData.GAME_SCORE.ToString(), gameoverInst.transform.FindChild("Score/Value").GetComponentInChildren<UILabel>());
            }
            else
            {
                gameoverInst.transform.FindChild("Score/Value").GetComponentInChildren<UILabel>().text = GameData.GAME_SCORE + " Points";
            }
            mLog="showInterstitial";
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameOver);
            // The score is sent to the server after the screen is up.
            StartCoroutine(api_general.update_PointsnWait());
        }
        else if (gameoverInst != null)
        {
            // Showing the existing fail screen again also removes any achievement panel.
            Destroy(achievementInst);
            mLog="showInterstitial";
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameOver);
			previousPanel = currentPanel;
        	currentPanel = gameoverInst;
			currentPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Ons the game win.
    /// </summary>
    void OnGameWin()
    {
        // The win screen is built once per game, and only while the splash is hidden; later calls
        // just show it again with an ad.
        buttonName = "GameWin";
        if (gamewinInst == null && !Splash.activeInHierarchy)
        {
            GameStarted = false;
            // This game's coins are added to the total once, when the win screen is built.
            GameData.TOTAL_COINS += GameData.GAME_COINS;

            if (achievementInst != null && achievementInst.activeInHierarchy)
            {
                Destroy(achievementInst);
            }
            ControlWaveScreen();
            gamewinInst = NGUITools.AddChild(Parent, gameWin);            
            gamewinInst.transform.localPosition = new Vector3(0, 0, 900);
            gamewinInst.name = "GameWin";
            panelName = "GameWin";
			previousPanel = currentPanel;
        	currentPanel = gamewinInst;
            Board.SetActive(false);
            SetTargetFunction(gamewinInst);
            loading = gamewinInst.transform.FindChild("Loader").gameObject;
            loadingRef = loading;
            loading.SetActive(false);
            LoginButton = gamewinInst.transform.FindChild("3/Facebook").gameObject;
            UIButtonMessage _playButton = GameObject.Find("PlayButton").GetComponent<UIButtonMessage>();
            UIButtonMessage _continueButton = GameObject.Find("ContinueButton").GetComponent<UIButtonMessage>();
            _playButton.target = gameObject;
            _continueButton.target = gameObject;
            Destroy(gameInst);
            GameData.Instance.SaveData();

            // Coins above zero are grouped with commas; zero is written as a bare "0".
            if (GameData.GAME_COINS > 0)
            {
                CoinsSepratedByComma(GameData.GAME_COINS.ToString(), gamewinInst.transform.FindChild("score/Coins").GetComponentInChildren<UILabel>());
                CoinsSepratedByComma(GameData.TOTAL_SCORE.ToString(), gamewinInst.transform.FindChild("BestScore/Value").GetComponentInChildren<UILabel>());
            }
            else
            {
                gamewinInst.transform.FindChild("score/Coins").GetComponentInChildren<UILabel>().text = GameData.GAME_COINS.ToString();
                CoinsSepratedByComma(GameData.TOTAL_SCORE.ToString(), gamewinInst.transform.FindChild("BestScore/Value").GetComponentInChildren<UILabel>());
            }
            // The score sentence comes from CoinsSepratedByComma for a positive score and is
            // written here for zero.
            if (GameData.GAME_SCORE > 0)
            {
                CoinsSepratedByComma(GameData.GAME_SCORE.ToString(), gamewinInst.transform.FindChild("GameOverCoins").GetComponentInChildren<UILabel>());
            }
            else
            {
                gamewinInst.transform.FindChild("GameOverCoins").GetComponentInChildren<UILabel>().text = "You earned " + GameData.GAME_SCORE + " Points for your Hospital.";
            }
            
            GameData.ANIMATION_PLAYED = 0;
            GameData.Instance.SaveData();
            // The win screen is hidden while AllocateBadges runs; it is shown again there when no
            // badge is due, or after the achievement panel.
            currentPanel.SetActive(false);
            AllocateBadges();           
            StartCoroutine(api_general.update_PointsnWait());
            FlurryAgent.Instance.logEvent("Level" + GameData.CurrentPlayingLevel + "_clear");
        }
        else if (gamewinInst != null)
        {           
            Destroy(achievementInst);
            mLog="showInterstitial";
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameOver);
			previousPanel = currentPanel;
        	currentPanel = gamewinInst;
			currentPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Stops every HOTween and puts both waves and the small character back where a new game
    /// expects them.
    /// </summary>
    void ResetCharacterPosition()
    {
        HOTween.Kill();
        levelWave.transform.localPosition = new Vector3(0, -1000f, 0f);
        character.transform.localPosition = new Vector3(0, -1000f, 0f);
        BtmToTopWave.transform.localPosition = new Vector3(BtmToTopWave.transform.localPosition.x, CanvasHeightHandler.ScreenHeight + waveHeight / 3.5f,
                                                                   BtmToTopWave.transform.localPosition.z);
        character.transform.localScale = new Vector3(0.08423384f, 0.08423384f, 1f);
    }

    /// <summary>
    /// Opened over the win or fail screen, which is hidden, not destroyed; its back button goes to
    /// OnGameWinBack.
    /// </summary>
    void OnGameWinStorePressed()
    {
        buttonName = "GameWinStore";
        if (completeAnimation)
        {
            if (storeInst == null)
            {
                if (panelName == "GameWin")
                {
                    gamewinInst.SetActive(false);
                }
                else
                {
                    gameoverInst.SetActive(false);
                }                
                storeInst = NGUITools.AddChild(Parent, store);
                storeInst.name = "GameWinStore";
                storeInst.transform.localPosition = new Vector3(0, 0, 900);
                SetTargetFunction(storeInst);
                storeInst.transform.Find("BackButton").GetComponent<UIButtonMessage>().functionName = "OnGameWinBack";
                storeCoins = storeInst.transform.FindChild("Coins/Label").gameObject;

                storeInst.transform.FindChild("Loader").gameObject.SetActive(false);
                selectCoins = storeInst.transform.FindChild("Options/1/Coin").GetComponent<UISprite>();
                selectCombos = storeInst.transform.FindChild("Options/4/Combo").GetComponent<UISprite>();
                selectBoosts = storeInst.transform.FindChild("Options/2/Boost").GetComponent<UISprite>();
                selectPowerups = storeInst.transform.FindChild("Options/3/PowerUp").GetComponent<UISprite>();

                selectCoins.spriteName = "OptionsBigCoins-BIG";
                selectCoins.MakePixelPerfect();
                
                loading = storeInst.transform.FindChild("Loader").gameObject;
                loading.SetActive(false);
                CoinsSepratedByComma(GameData.TOTAL_COINS.ToString(), storeCoins.GetComponent<UILabel>());
                ControlWaveScreen();
                storeGrid = storeInst;
                HitButton = false;
                gridType = "CoinsGrid";
                FlurryAgent.Instance.logEvent("Store_Open");
            }
        }
        else if (!HitButton)
        {
            HitButton = true;
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// Builds the caption from the current score and posts; the result arrives in Callback.
    /// </summary>
    public void CallFBFeed()
    {
        Dictionary<string, string[]> feedProperties = null;
        SendLog.Log(" in Call feed", null);
        if (IncludeFeedProperties)
        {
            feedProperties = FeedProperties;
        }

        // A score of exactly 1 reads "1 point", any other value "points".
        if (GameData.GAME_SCORE != 1)
        {
            FeedLinkCaption = "I scored " + GameData.GAME_SCORE + " points in Miracle Mania.";
        }
        else
        {
            FeedLinkCaption = "I scored " + GameData.GAME_SCORE + " point in Miracle Mania.";
        }
        FB.Feed(FeedToId, FeedLink, FeedLinkName, FeedLinkCaption, FeedLinkDescription, FeedPicture, FeedMediaSource, FeedActionName, FeedActionLink, FeedReference, feedProperties, Callback);
    }

    /// <summary>
    /// Callback the specified result.
    /// </summary>
    /// <param name="result">Result.</param>
    void Callback(FBResult result)
    {
		// An SDK error is told as a failed post, and sharing may be tried again.
		if (result.Error != null) {
			loading.SetActive(false);
			shareScore = false;
			SetFeedPanels("Could not post on Facebook.");
        }
        else if (result.Text.Contains("cancelled") || result.Text.Contains("canceled") || result.Text.Contains("error"))
        {
			// A result text containing "cancelled", "canceled" or "error" counts as not posted,
			// and sharing may be tried again.
			shareScore = false;
            SetFeedPanels("Could not post on Facebook.");
        }
        else if (!result.Text.Contains("cancelled") || !result.Text.Contains("canceled") || !result.Text.Contains("error"))
        {
            // Any other result counts as success, and the Facebook button's parent on the win
            // screen is hidden.
            SetFeedPanels("Successfully Shared!");
            gamewinInst.transform.FindChild("3/Facebook").parent.gameObject.SetActive(false);
        }
		else loading.SetActive(false);
    }

    /// <summary>
    /// Shows a message in a popup and hides the loader.
    /// </summary>
    /// <param name="msg">Message.</param>
    void SetFeedPanels(string msg)
    {
        // The message popup becomes current so Escape can close it, and the loader is hidden.
        Refrence.popup_call(msg, true, false, "popup_created");
        currentPanel = Refrence.popup_created;
		Refrence.check = true;
        loading.SetActive(false);
    }

    /// <summary>
    /// Shares the on facebook.
    /// </summary>
    void ShareOnFacebook()
    {
        // shareScore blocks a second post while one is running; without a session the login runs
        // first, and Successfully_LoggedIN comes back here.
        if (!shareScore)
        {
            if (FB.IsLoggedIn)
            {
                loading.SetActive(true);
                shareScore = true;
				CallFBFeed();
            }
            else
            {                
				loginRefrence.login();
            }
        }
    }

    /// <summary>
    /// Ons the resume pressed.
    /// </summary>
    void OnResumePressed()
    {
		// Closes the pause screen and restores time, board and game screen.
		previousPanel = currentPanel;
        currentPanel = gameInst;
        Destroy(pausePanel);
        Time.timeScale = 1;
        Board.SetActive(true);
        gameInst.SetActive(true);
    }

    /// <summary>
    /// Ons the end pressed.
    /// </summary>
    public void OnEndPressed()
    {
        // Read before any panel changes, since BackToHome and the destroys below replace the
        // current panel.
        bool fromPause = currentPanel.name == "GamePause";
        GameData.GAME_SCORE = 0;
		GameData.GAME_COINS = 0;
        GameData.Instance.SaveData();
        GameStarted = false;
        Destroy(gameInst);
        Destroy(gameoverInst);
        _startTime = Time.time;

        // Stops a FinishGame coroutine by name; StopCoroutine with a string only stops coroutines
        // started by that string.
        StopCoroutine("FinishGame");
        BackToHome(pausePanel);

        // Undoes a multiplier boost tapped during this game.
        if (HasTappedMultiplierBoost)
        {
            GameData.CURR_MULTIPLIER /= 2;
            HasTappedMultiplierBoost = false;
        }        

        ExtraTime = 0;
        ResetCharacterPosition();
       
        // Ending from the pause screen also runs EndGame, which counts as a loss and adds to
        // GAME_FAILED_ALERT.
        if (fromPause)
        {
            EndGame();
        }
        AudioHandler.Instance.CrossFade(AudioHandler.SceneType.GAMEPLAY, AudioHandler.SceneType.MAIN_MENU);
    }

    /// <summary>
    /// Ons the continue pressed.
    /// </summary>
    void OnContinuePressed() {

		ContinueAtLevelMap ();

    }

	void ContinueAtLevelMap()
	{
		// Guarded by HitButton; resets both waves and the camera, then sweeps the level wave up
		// before the map appears.
		if (!HitButton) {
			HitButton = true;
			HOTween.Kill ();
			levelWave.transform.localPosition = new Vector3 (levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);
			BtmToTopWave.transform.localPosition = new Vector3 (BtmToTopWave.transform.localPosition.x, 
                                                                CanvasHeightHandler.ScreenHeight + waveHeight / 3.5f, BtmToTopWave.transform.localPosition.z);
			rootCamera.transform.localPosition = new Vector3(-913.7338f, 0f, 0f);
			transform.FindChild ("UICamera/UIPanel").localPosition = Vector3.zero;
			HOTween.To (levelWave.transform, 3f, new TweenParms().Prop("localPosition", new Vector3(0, 1600f, 0f)));
			StartCoroutine (ResetPosition ());
		}
	}

	IEnumerator ResetPosition()
	{
		yield return new WaitForSeconds(.6f); //To let the level Wave go upwards off the screen
		LevelMap ();
		yield return new WaitForSeconds (.8f); //TO let the ballon position reset once the game win's
		// Camera depth 2 is set before the balloon starts, as on the other trip to the map.
		gameObject.GetComponentInChildren<Camera>().depth = 2f;
		yield return new WaitForSeconds (.15f);
		BallonMovement();
		yield return new WaitForSeconds (1.5f);
		levelWave.transform.localPosition = new Vector3(levelWave.transform.localPosition.x, -1000f, levelWave.transform.localPosition.z);
	}

	/// <summary>
	/// Shows the map in place of the win screen, which is destroyed here.
	/// </summary>
	void LevelMap()
	{
		HitButton = false;
		rootCamera.transform.localPosition = new Vector3 (-453.1711f, 2470.021f, 0f);
		levelMap.SetActive (true);
		previousPanel = currentPanel;
		currentPanel = levelMap;
		Destroy (gamewinInst);
		Board.SetActive (false);
        backgrounds.SetActive(false);
	}
   
	/// <summary>
	/// Backs to home.
	/// </summary>
	/// <param name="deletedPanel">Deleted panel.</param>
	void BackToHome(GameObject deletedPanel)
    {
        // Removes the given panel, restores time and builds home, then resets the UI panel, camera
        // and board tweens to their start.
        Destroy(deletedPanel);              
        Splash.SetActive(true);
        Time.timeScale = 1f;
        InstantiateHomeScreenPanel();
        gameTitle.SetActive(true);
        Panel.transform.localPosition = new Vector3(0, 0, 0);
        Panel.GetComponent<TweenPosition>().ResetToBeginning();
        rootCamera.transform.localPosition = new Vector3(-913.7338f, 0f, 0f);
        rootCamera.GetComponent<TweenPosition>().ResetToBeginning();
        Board.GetComponent<TweenPosition>().ResetToBeginning();
    }

    /// <summary>
    /// Ons the power equipped pressed.
    /// </summary>
    void PowerEquippedPressed()
    {
        // Freezes time and shows the equip screen with the current power-up counts.
        buttonName = "PowerEquippedPressed";
        Time.timeScale = 0;
        gameInst.SetActive(false);
        equippedInst = NGUITools.AddChild(Parent, powerEquipped);
        equippedInst.transform.localPosition = new Vector3(0, 0, 900);
        equippedInst.name = "PowerEquipped";
		previousPanel = currentPanel;
        currentPanel = equippedInst;
        equippedInst.transform.FindChild("PowerupGrid/1/Icon").GetComponentInChildren<UILabel>().text = GameData.POWERUP_BIGGER_BLAST_COUNT.ToString();
        equippedInst.transform.FindChild("PowerupGrid/2/Icon").GetComponentInChildren<UILabel>().text = GameData.POWERUP_FREEZE_TIME_COUNT.ToString();
        equippedInst.transform.FindChild("PowerupGrid/3/Icon").GetComponentInChildren<UILabel>().text = GameData.POWERUP_MULTIPLIER_COUNT.ToString();
        SetTargetFunction(equippedInst);
        Board.SetActive(false);
    }

    /// <summary>
    /// Buys 1,000 coins.
    /// </summary>
    void OnBuy1000Coins(){

        // Each pack sets the coin count and opens the confirm popup first, then the product id and
        // price.
        Buy_Coins(1000, "1,000 Coins.");
        Refrence.product_identifier = "coins.1000";
        coins_price = 0.99f;
    }

    /// <summary>
    /// Buys 2,500 coins.
    /// </summary>
    void OnBuy2500Coins(){
        
        Buy_Coins(2500, "2,500 Coins.");
        Refrence.product_identifier = "coins.2500";
        coins_price = 1.99f;
    }

    /// <summary>
    /// Buys 4,000 coins.
    /// </summary>
    void OnBuy4000Coins(){
        
        Buy_Coins(4000, "4,000 Coins.");
        Refrence.product_identifier = "coins.4000";
        coins_price = 2.99f;
    }

    /// <summary>
    /// Buys 10,000 coins.
    /// </summary>
    void OnBuy10000Coins(){
        
        Buy_Coins(10000, "10,000 Coins.");
        Refrence.product_identifier = "coins.10000";
        coins_price = 4.99f;
    }

    /// <summary>
    /// Buys 25,000 coins.
    /// </summary>
    void OnBuy25000Coins(){
        
        Buy_Coins(25000, "25,000 Coins.");
        Refrence.product_identifier = "coins.25000";
        coins_price = 9.99f;
    }

    /// <summary>
    /// Buies the coins.
    /// </summary>
    /// <param name="count">Count.</param>
    /// <param name="msg">Message.</param>
    void Buy_Coins(int count, string msg){
        // The count is kept in Store so the purchase popup can grant it.
        Refrence.coins_Count = count;
        Refrence.Create_PopUp(Refrence.CoinsPurchasePopup, msg, false, false, "popup_created");
    }

    /// <summary>
    /// Buies the bigger blast.
    /// </summary>
    void Buy_BiggerBlast(){
        // Hides the boost offer but keeps boostPurchase set, so a finished purchase shows the
        // success popup.
        DeactivateBoostPopup();
        PurchasingItems(2000, "BiggerBlast", "Blast all of the special candies!\nPlease confirm your purchase for BiggerBlast Boost.");
    }

    /// <summary>
    /// Buies the timer.
    /// </summary>
    void Buy_Timer(){
        DeactivateBoostPopup();
        PurchasingItems(3000, "Timer", "Add 15 seconds to your game!\nPlease confirm your purchase for Timer Boost.");
    }
    
    /// <summary>
    /// Buies the multiplier.
    /// </summary>
    void Buy_Multiplier(){
        DeactivateBoostPopup();
        PurchasingItems(3000, "Multiplier", "Earn double coins for every swipe!\nPlease confirm your purchase for Multiplier Boost.");
    }

    /// <summary>
    /// Buies the bomb.
    /// </summary>
    void Buy_Bomb(){
        DeactivateBoostPopup();
        PurchasingItems(2000, "Bomb", " Blasts all near by candies!\nPlease confirm your purchase for Bomb Boost.");
    }

    /// <summary>
    /// Buies the swipe.
    /// </summary>
    void Buy_Swipe(){
        DeactivateBoostPopup();
        PurchasingItems(3000, "Swipe", "Switch any two candies!\nPlease confirm your purchase for Swipe Boost.");
    }

    /// <summary>
    /// Blasts the power up.
    /// </summary>
    void BlastPowerUp()
    {
        // Power-up and combo purchases go straight to the coin check; there is no offer popup to
        // hide.
        PurchasingItems(2000, "BlastPowerUp", " All the Special Candies become more lethal.\nPlease confirm your purchase for BiggerBlast PowerUp.");
    }

    /// <summary>
    /// Timers the power up.
    /// </summary>
    void TimerPowerUp()
    {
        PurchasingItems(3000, "TimerPowerup", "Increases your gameplay time for 15 seconds.\nPlease confirm your purchase for Freeze Time PowerUp.");
    }
    
    /// <summary>
    /// Multipliers the power up.
    /// </summary>
    void MultiplierPowerUp()
    {
        PurchasingItems(3000, "MultiplierPowerUp", "For each coin earn double points for the day.\nPlease confirm your purchase for Multiplier PowerUp.");
    }
    
    /// <summary>
    /// Boosts the plus multiplier.
    /// </summary>
    void BoostPlusMultiplier()
    {
        PurchasingItems(3000, "BoostPlusMultiplier", "Please confirm your purchase for 1 Boost each & Multiplier PowerUp.");
    }
    
    /// <summary>
    /// Boosts the plus timer.
    /// </summary>
    void BoostPlusTimer()
    {
        PurchasingItems(3000, "BoostPlusTimer", "Please confirm your purchase for 1 Boost each & Freeze Time PowerUp.");
    }
    
    /// <summary>
    /// Boosts the plus bigger blast.
    /// </summary>
    void BoostPlusBiggerBlast()
    {
        PurchasingItems(3000, "BoostPlusBiggerBlast", "Please confirm your purchase for 1 Boost each & Bigger Blast Power Up.");
    }


    /// <summary>
    /// Deactivates the boost popup.
    /// </summary>
    void DeactivateBoostPopup() {
        // Only acts when the boost offer is visible.
        if (BoostInst != null && BoostInst.activeInHierarchy) {
            boostPurchase = true;
            BoostInst.SetActive(false);
        }
    }

    /// <summary>
    /// Purchasings the items.
    /// </summary>
    /// <param name="cost">Cost.</param>
    /// <param name="boostName">Boost name.</param>
    /// <param name="msg">Message.</param>
    void PurchasingItems(int cost, string boostName, string msg)
    {
        // Coins are only checked here, not spent: with a cost of 3000, 3000 coins passes and 2999
        // shows "Not Enough Coins".
        if (GameData.TOTAL_COINS >= cost)
        {
            Refrence.itemType = boostName;
            Refrence.popup_call(msg, false, false, "popup_created");
        }
        else
        {
            // HaveCoins marks that the player lacked coins; the popup is named BoostPurchase so
            // Escape closes it.
            HaveCoins = true;
            Refrence.popup_call("Not Enough Coins", true, false, "BoostPurchase");
        }
    }

    /// <summary>
    /// Swaps Home for the game screen, building it if none exists yet.
    /// </summary>
    public void OnTweenComplete (){
        // Destroy is deferred to the end of the frame, so Home can still be found by name until
        // then.
        Destroy(GameObject.Find("Home"));

        if (gameInst == null)
        {
            if (GameObject.Find("Home") != null)
            {
                Destroy(GameObject.Find("Home"));
            }
            gameInst = NGUITools.AddChild(Parent, GameUi);
            gameInst.name = "GameUI";
            gameInst.transform.localPosition = new Vector3(0, 0, 900);
            // The two buttons are found by path anywhere in the scene and pointed at this object.
            UIButtonMessage _biggerBlastButton = GameObject.Find("1/Sprite").GetComponent<UIButtonMessage>();
            _biggerBlastButton.target = gameObject;
            UIButtonMessage _extraTimeButton = GameObject.Find("2/Sprite").GetComponent<UIButtonMessage>();
            _extraTimeButton.target = gameObject;

            powerUpSprite = gameInst.transform.FindChild("Power/Sprite").GetComponent<UISprite>();
            Timer = gameInst.transform.FindChild("Timer").gameObject;
            gameTypeLabel = gameInst.transform.FindChild("Time").GetComponent<UILabel>();
            TargetScrore = gameInst.transform.FindChild("TargetScore/Label").GetComponent<UILabel>();
            CoinsSepratedByComma(GameData.CurrentLevelTargetScore.ToString(), TargetScrore);
            

            Timer.SetActive(false);
            // Copies the power-up from GameData; StartGame reads this copy for bigger blast.
            CurrentPowerUpType = GameData.CURRENT_POWERUP;

            if (GameData.CurrentGameType == GameType.TYPE.MOVES_LEVEL)
            {
                gameTypeLabel.text = "Moves Left";
            }
            else
            {
                gameTypeLabel.text = "Time Left";
            }

            // Without a used power-up the slot stays pressable; with one it shows that power-up's
            // icon and is locked.
            if (!GameData.HAS_USED_THE_POWERUP)
            {
                powerUpSprite.spriteName = "PowerUpEquip";
                powerUpSprite.collider.enabled = true;
                powerUpSprite.transform.parent.GetComponent<UILabel>().text = "PowerUp Equip";
            }
            else
            {
                powerUpSprite.collider.enabled = false;
                if (CurrentPowerUpType == PowerUpType.TYPE.BIGGER_BLAST)
                {
                    powerUpSprite.spriteName = "powerUpEqpBigBlasts";                    
                }
                else if (CurrentPowerUpType == PowerUpType.TYPE.FREEZE_TIME)
                {
                    powerUpSprite.spriteName = "powerUpEqpFreezeTime";
                }
                else if (CurrentPowerUpType == PowerUpType.TYPE.MULTIPLIER)
                {
                    powerUpSprite.spriteName = "powerUpEqpBonusMulti";
                }
                powerUpSprite.transform.parent.GetComponent<UILabel>().text = "PowerUp Equipped";
                powerUpSprite.MakePixelPerfect();
            }            
            // After this, the game screen's buttons call methods on this object.
            SetTargetFunction(gameInst);

            coinsLabel = gameInst.transform.FindChild("Coins/Label").gameObject;
            scoreLabel = gameInst.transform.FindChild("score/Value").gameObject;

            blastLabel = gameInst.transform.FindChild("BottomTexture/1/Sprite").gameObject;
            timerLabel = gameInst.transform.FindChild("BottomTexture/2/Sprite").gameObject;
            multiplierLabel = gameInst.transform.FindChild("BottomTexture/3/Sprite").gameObject;
            bombLabel = gameInst.transform.FindChild("BottomTexture/4/Sprite").gameObject;
            swipeLabel = gameInst.transform.FindChild("BottomTexture/5/Sprite").gameObject; 

            // The labels above must be bound before this refresh.
            UpdateLabels();            
            // totalCount is read back from the swipe label, i.e. the illegal-swipe boost count.
            int.TryParse(swipeLabel.GetComponentInChildren<UILabel>().text, out GamePlayUI.totalCount);
            gameTitle.SetActive(false);
            Splash.SetActive(false);
            // Bound last; only the moves overload of UpdateLabels writes it.
            gameTypeLabelValue = gameInst.transform.FindChild("Time/Value").GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Ons the play again pressed.
    /// </summary>
    void OnPlayAgainPressed() {

        // Resets the end animation, clears the score, removes the result screens and sends
        // OnRefresh to the UI Root for a new game.
        ResetCharacterPosition();

		shareScore = false;
        GameData.GAME_SCORE = 0;
        GameData.Instance.SaveData();
        Destroy(gamewinInst);
        Destroy(gameoverInst);
        IsGameInProgress = true;
        AudioHandler.Instance.CrossFade(AudioHandler.SceneType.MAIN_MENU, AudioHandler.SceneType.GAMEPLAY);
        GamePlayui.SendMessage("OnRefresh",SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Ons the login back.
    /// </summary>
    void OnLoginBack()
    {
        // Starts the sweep; ChangePanel's LoginBack branch shows the splash and title.
        buttonName = "LoginBack";
        Invoke("StartAnimation", 0);
    }

    /// <summary>
    /// Ons the win game back.
    /// </summary>
    void OnGameWinBack()
    {
        // Sets the hidden win or fail screen as current so ChangePanel's GameWinBack branch shows
        // it again.
        buttonName = "GameWinBack";
        if (panelName == "GameWin")
        {
			previousPanel = currentPanel;
        	currentPanel = gamewinInst;
        }
        else
        {
			currentPanel = gameoverInst;
			previousPanel = currentPanel;
        }
        // Restores that screen's own loader as the shared one.
        loading = loadingRef;
        Invoke("StartAnimation", 0);
    }

    /// <summary>
    /// Inactives the objects.
    /// </summary>
    void InactiveObjects()
    {
        // Removes home and hides splash and title before a full-screen panel is added.
        Destroy(homeInst);
        Splash.SetActive(false); 
        gameTitle.SetActive(false);
    }
    #endregion

    #region PANEL UI BUTTON METHODS

    /// <summary>
    /// Ons the setting back.
    /// </summary>
    void OnSettingBack()
    {
        // Guarded by HitButton. With a store open, power-ups are uploaded; audio settings are
        // saved before the sweep home.
        if(!HitButton)
        {
            HitButton = true;
            if (storeInst != null)
            {
                StartCoroutine(api_general.update_PowerupWait()); 
            }
            backButton = true;
            buttonName = "SettingBack";
            GameData.Instance.SaveAudioData();
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// Ons the hospital back button pressed.
    /// </summary>
    void OnHospitalBackButtonPressed()
    {
        if (!HitButton)
        {
            HitButton = true;
            buttonName = "HospitalBack";
            Invoke("StartAnimation", 0);
        }
    }

    /// <summary>
    /// Swaps the panel once the bottom-to-top wave has passed y = 0.
    /// </summary>
    void checkBTTWave()
    {
        // Polled every 0.1 seconds while a sweep runs; newPanel lets it swap only once per sweep.
        float val = BtmToTopWave.transform.localPosition.y;
        // Tests the target's sign through its text: a negative target swaps once the wave has
        // fallen to 0 or below, a positive one once it has risen to 0 or above.
        if (Wave_CurrentPosition.ToString().Contains("-"))
        {
            if (val <= 0 && newPanel)
            {
                ChangePanel(val);
            }
        }
        else
        {
            if (val >= 0 && newPanel)
            {
                ChangePanel(val);
            }
        }
        // The swap happens as the wave crosses 0, mid-tween; polling stops once the wave rests
        // at its target.
        if (val == Wave_CurrentPosition)
        {
            CancelInvoke("checkBTTWave");
        }
    }

    /// <summary>
    /// Changes the panel.
    /// </summary>
    /// <param name="val">Value.</param>
    void ChangePanel(float val)
    {    
        // Lets the handler called below build its screen instead of starting another sweep.
        completeAnimation = true;
        if (buttonName == "Hospital" && newPanel)
        {   
            // The hospital screen replaces settings when opened from there; Back returns to
            // settings only if a hospital is already saved.
            OnStartSplashPressed();
            hospitalBack = "Start";
            if (settingInst != null && settingInst.activeInHierarchy)
            {
                if (GameData.hospital_id != 0)
                {
                    hospitalBack = "Setting";
                }
                Destroy(settingInst);
            }
            newPanel = false;
        }
        else if (buttonName == "Setting" && newPanel)
        {
            OnSettingPressed();
            newPanel = false;
        }
        else if (buttonName == "Store" && newPanel)
        {
            OnStorePressed();
            newPanel = false;
        }       
        else if (buttonName == "Wheel" && newPanel)
        {
           
            OnWheelPressed();
            newPanel = false;
        }
        else if (buttonName == "Donate" && newPanel)
        {
            OnDonatePressed();
            newPanel = false;
        }
        else if (buttonName == "Badges" && newPanel)
        {
            OnBadgesPressed();
            newPanel = false;
        }
        else if (buttonName == "Login" && newPanel)
        {            
            newPanel = false;
        }
        else if (buttonName == "LeaderBoard" && newPanel)
        {
            OnLeaderBoardPressed();
            newPanel = false;
        }
        else if (buttonName == "LoginBack" && newPanel)
        {
            // Keeps completeAnimation cleared and shows the splash.
            completeAnimation = false;
            CommonLines();
            gameTitle.SetActive(true);
        }
        else if (buttonName == "GameWinStore" && newPanel)
        {
            completeAnimation = true;
            OnGameWinStorePressed(); 
            newPanel = false;
        }
        else if (buttonName == "GameWinLeaderBoard" && newPanel)
        {
            completeAnimation = true;
            OnLeaderBoardPressed();
            newPanel = false;
        }
        else if (buttonName == "GameWin")
        {
            // This branch does not test newPanel, so it can run again on later polls before the
            // wave stops.
            Destroy(achievementInst);
            newPanel = false;
            OnGameWin();
        }
        else if (buttonName == "GameWinBack" && newPanel)
        {
            // Removes store and leaderboard opened from the result screen and shows it again.
            ControlWaveScreen();
            Destroy(storeInst);
            newPanel = false;
            Destroy(leaderBoardInst);
            currentPanel.SetActive(true);
        }
        else if (buttonName == "WheelPrize" && newPanel)
        {
            completeAnimation = true;
            GetWheelPrize();
            newPanel = false;
        }
        else if (buttonName == "Successfully_LoggedIN")
        {
            // Like GameWin, this branch does not test newPanel.
            Destroy(hospitalInst);
            Destroy(settingInst);
            CommonLines();
            Successfully_LoggedIN();   
        }
        else if (buttonName == "ClaimPrize" && newPanel)
        {
            // The wheel and prize screens are destroyed and home is built.
            Destroy(wheelInst);
            Destroy(prizeInst);
            Splash.SetActive(true);
			previousPanel = currentPanel;
        	currentPanel = Splash;
            gameTitle.SetActive(true);
            CommonLines();
            InstantiateHomeScreenPanel();
        }
        else if (buttonName == "SettingBack" && newPanel)
        {
            // A still-visible store uploads power-ups again before every screen is destroyed and
            // home is built.
            if (storeInst != null && storeInst.activeInHierarchy)
            {
                StartCoroutine(api_general.update_Powers());
            }
            Destroy(wheelInst);
            Destroy(storeInst);
            Destroy(badgesInst);
            Destroy(settingInst);
            Destroy(leaderBoardInst);
            Destroy(hospitalInst);
            gameTitle.SetActive(true);
            CommonLines();
            InstantiateHomeScreenPanel();
        }
        else if (buttonName == "HospitalBack" && newPanel)
        {
            // Back goes to the splash when hospitalBack is Start, otherwise to a rebuilt settings
            // screen.
            Destroy(hospitalInst);
            if (hospitalBack == "Start")
            {
                previousPanel = currentPanel;
        		currentPanel = Splash;
                Splash.SetActive(true);
                gameTitle.SetActive(true);
                ControlWaveScreen();
                splashScreen.SetActive(true);
                backgrounds.SetActive(true);
                HitButton = false;
                stateSelected = false;

                if (selectedState != string.Empty && selectedHospital == string.Empty ||
                    selectedState != "Choose your Hospital" && selectedHospital == "Choose your Hospital")
                {
                    // Placeholder picks are written back so the next visit starts from the
                    // placeholders.
                    selectedState = "Choose your Hospital";
                    selectedHospital = "Choose your Hospital";
                }
                // The splash loader is the shared loader again.
                loading = splashLoader;
            }
            else
            {
                completeAnimation = true;
                Destroy(settingInst);
                OnSettingPressed();
            }
            newPanel = false;
        }
        else if (buttonName == "Next" && newPanel)
        {
            // The hospital screen is removed and ProceedNext runs again to build home.
            Destroy(hospitalInst);
            completeAnimation = true;
            CommonLines();            
            ProceedNext();
        }
        else if (buttonName == "Achievements" && newPanel)
        {
            // Rebuilds the achievement panel with the Band and Rank kept by setBadges.
            GameStarted = false;
            Board.SetActive(false);
            gameInst.SetActive(false);
            newPanel = false;
            AchievementsPanel(Band, GameSettings.RANK_DATA[Band], Rank);
        }
        else if(buttonName == "LevelMap" && newPanel)
        {
        	// Home is removed and the level map trip starts.
        	newPanel = false;
			Destroy (homeInst);
			Splash.SetActive(false);
			backgrounds.SetActive(false);
			ActivateLevelMapPanel ();
        }
        // Only a swap made with the wave already at its target stops the polling here; otherwise
        // checkBTTWave stops it when the wave arrives, and the cleared newPanel flag prevents a
        // second swap meanwhile.
        if (val == Wave_CurrentPosition)
        {
            CancelInvoke("checkBTTWave");
            completeAnimation = false;
        }
        // Buttons of the new current panel come back on; StartAnimation turned the old panel's
        // buttons off.
        colliderOn = currentPanel.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider B in colliderOn)
        {
            B.enabled = true;
        }
    }

    private void EnabledColliders()
    {
       
    }


    /// <summary>
    /// Commons the lines.
    /// </summary>
    void CommonLines()
    {
        // Shows the splash and ends the panel change.
        Splash.SetActive(true);
        newPanel = false;
    }

    /// <summary>
    /// Controls the wave screen.
    /// </summary>
    void ControlWaveScreen()
    {
        // Clearing completeAnimation makes the next menu press start a sweep again.
        completeAnimation = false;
    }


    /// <summary>
    /// Ons the coins pressed.
    /// </summary>
    void OnCoinsPressed()
    {
        // A new grid is built only when another tab's grid is present; pressing the open tab only
        // refreshes the tab sprites.
        if (storeGrid.transform.FindChild("BoostsGrid") || storeGrid.transform.FindChild("PowerUpsGrid") || storeGrid.transform.FindChild("CombosGrid"))
        {
            InstantiateStoreGrid(coinsGrid, "CoinsGrid");
        }
        selectCoins.spriteName = "OptionsBigCoins-BIG";
        selectBoosts.spriteName = "OptionsBoosts";
        selectCombos.spriteName = "OptionsCombo";
        selectPowerups.spriteName = "OptionsPowerUps";
        SetDimensions();
    }

    /// <summary>
    /// Ons the boosts pressed.
    /// </summary>
    void OnBoostsPressed()
    {
        if (storeGrid.transform.FindChild("CoinsGrid") || storeGrid.transform.FindChild("PowerUpsGrid") || storeGrid.transform.FindChild("CombosGrid"))
        {            
            InstantiateStoreGrid(boostGrid, "BoostsGrid");
        }
        selectCoins.spriteName = "OptionsCoins";
        selectBoosts.spriteName = "OptionsBigBoosts-BIG";
        selectCombos.spriteName = "OptionsCombo";
        selectPowerups.spriteName = "OptionsPowerUps";
        SetDimensions();
    }

    /// <summary>
    /// Ons the power ups pressed.
    /// </summary>
    void OnPowerUpsPressed()
    {
        if (storeGrid.transform.FindChild("BoostsGrid") || storeGrid.transform.FindChild("CoinsGrid") || storeGrid.transform.FindChild("CombosGrid"))
        {
            InstantiateStoreGrid(powerupGrid, "PowerUpsGrid");
        }
        selectCoins.spriteName = "OptionsCoins";
        selectBoosts.spriteName = "OptionsBoosts";
        selectCombos.spriteName = "OptionsCombo";
        selectPowerups.spriteName = "OptionsPowerUps-BIG";
        SetDimensions();
    }

    /// <summary>
    /// Ons the combos pressed.
    /// </summary>
    void OnCombosPressed()
    {
        if (storeGrid.transform.FindChild("BoostsGrid") || storeGrid.transform.FindChild("PowerUpsGrid") || storeGrid.transform.FindChild("CoinsGrid"))
        {
            InstantiateStoreGrid(combosGrid, "CombosGrid");
        }
        selectCoins.spriteName = "OptionsCoins";
        selectBoosts.spriteName = "OptionsBoosts";
        selectCombos.spriteName = "OptionsBigCombo-BIG";
        selectPowerups.spriteName = "OptionsPowerUps";
        SetDimensions();
    }

    /// <summary>
    /// Sets the dimensions.
    /// </summary>
    void SetDimensions()
    {
        selectCoins.MakePixelPerfect();
        selectBoosts.MakePixelPerfect();
        selectCombos.MakePixelPerfect();
        selectPowerups.MakePixelPerfect();
    }

    /// <summary>
    /// Instantiates the store grid.
    /// </summary>
    /// <param name="gridPrefab">The grid's prefab.</param>
    /// <param name="gridName">Grid name.</param>
    void InstantiateStoreGrid(GameObject gridPrefab, string gridName)
    {
        GameObject toBeDestoyed;
        // Removes the first grid found, at most one, before adding the new one.
        if (storeGrid.transform.FindChild("BoostsGrid"))
        {
            toBeDestoyed = storeGrid.transform.FindChild("BoostsGrid").gameObject;
            Destroy(toBeDestoyed);
        }
        else if (storeGrid.transform.FindChild("PowerUpsGrid"))
        {
            toBeDestoyed = storeGrid.transform.FindChild("PowerUpsGrid").gameObject;
            Destroy(toBeDestoyed);
        }
        else if (storeGrid.transform.FindChild("CoinsGrid"))
        {
            toBeDestoyed = storeGrid.transform.FindChild("CoinsGrid").gameObject;
            Destroy(toBeDestoyed);
        }
        else if (storeGrid.transform.FindChild("CombosGrid"))
        {
            toBeDestoyed = storeGrid.transform.FindChild("CombosGrid").gameObject;
            Destroy(toBeDestoyed);
        }

        // The new grid goes under the store at a fixed offset and is named after its type.
        storegridInst = NGUITools.AddChild(storeGrid, gridPrefab);
        storegridInst.transform.localPosition = new Vector3(-150, 100, 0);
        storegridInst.name = gridName;
        gridType = gridName;
        // The grid becomes current; the Escape handler maps it back to the store's name.
        SetTargetFunction(storegridInst);
        // Boost slots 1 to 5 show bomb, freeze time, multiplier, bigger blast and illegal swipe;
        // power-up slots 1 to 3 show bigger blast, freeze time and multiplier.
        if (gridName == "BoostsGrid")
        {
            storegridInst.transform.FindChild("1/Icon").GetComponentInChildren<UILabel>().text = GameData.BOOST_BOMB_COUNT.ToString();
            storegridInst.transform.FindChild("2/Icon").GetComponentInChildren<UILabel>().text = GameData.BOOST_FREEZE_TIME_COUNT.ToString();
            storegridInst.transform.FindChild("3/Icon").GetComponentInChildren<UILabel>().text = GameData.BOOST_MULTIPLIER_COUNT.ToString();
            storegridInst.transform.FindChild("4/Icon").GetComponentInChildren<UILabel>().text = GameData.BOOST_BIGGER_BLAST_COUNT.ToString();
            storegridInst.transform.FindChild("5/Icon").GetComponentInChildren<UILabel>().text = GameData.BOOST_ILLEGALSWIPE_COUNT.ToString();
        }
        else if (gridName == "PowerUpsGrid")
        {
            storegridInst.transform.FindChild("1/Icon").GetComponentInChildren<UILabel>().text = GameData.POWERUP_BIGGER_BLAST_COUNT.ToString();
            storegridInst.transform.FindChild("2/Icon").GetComponentInChildren<UILabel>().text = GameData.POWERUP_FREEZE_TIME_COUNT.ToString();
            storegridInst.transform.FindChild("3/Icon").GetComponentInChildren<UILabel>().text = GameData.POWERUP_MULTIPLIER_COUNT.ToString();
        }
    }

    /// <summary>
    /// Starts the animation.
    /// </summary>
    void StartAnimation()
    {
        // Marks a panel change as pending for checkBTTWave and ChangePanel.
        newPanel = true;
        // Stops every HOTween, the level wave and character tweens included.
        HOTween.Kill();
        // Tweens the wave over 2.5 seconds to the opposite of its resting target: 1480 becomes
        // -1480 and the next sweep goes back to 1480.
        HOTween.To(BtmToTopWave.transform, 2.5f, new TweenParms().Prop("localPosition", new Vector3(BtmToTopWave.transform.localPosition.x
                                                                                                    , -Wave_CurrentPosition, BtmToTopWave.transform.localPosition.z)));
        Wave_CurrentPosition = -Wave_CurrentPosition;
        // Starts polling after 0.01 seconds, then every 0.1 seconds, until the wave rests at its
        // target.
        InvokeRepeating("checkBTTWave", 0.01f, 0.1f);
        // Buttons of the current panel go off during the sweep; this needs both previousPanel and
        // currentPanel set.
        if (previousPanel != null && currentPanel != null)
        {
            colliderOff = currentPanel.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider B in colliderOff)
            {
                B.enabled = false;
            }
        }       
    }
    #endregion

    /// <summary>
    /// Enables the bigger blasts.
    /// </summary>
    void EnableBiggerBlasts()
    {
         GamePlayui.GetComponent<GameController>().HasUpgradedBlasts = true;
    }

    void BiggerBlastPowerUpPressed()
    {
        // Uses one bigger-blast power-up only if any are left; the slot is then locked and the
        // choice saved and uploaded.
        if (GameData.POWERUP_BIGGER_BLAST_COUNT > 0)
        {
            GameData.POWERUP_BIGGER_BLAST_COUNT--;
            GameData.Instance.SaveData();
            GamePlayui.GetComponent<GameController>().HasUpgradedBlasts = true;
            equippedInst.transform.FindChild("PowerupGrid/1/Icon").GetComponentInChildren<UILabel>().text = GameData.POWERUP_BIGGER_BLAST_COUNT.ToString();
            // Closes the equip screen and resumes play before the slot sprite is updated.
            setPanels();
            CurrentPowerUpType = PowerUpType.TYPE.BIGGER_BLAST;
            GameData.CURRENT_POWERUP = CurrentPowerUpType;
            if (powerUpSprite != null)
            {
                powerUpSprite.spriteName = "powerUpEqpBigBlasts";
                powerUpSprite.collider.enabled = false;
                powerUpSprite.MakePixelPerfect();
            }            
            // Records the time this power-up was used.
            GameData.Instance.UpdatePowerUpTime((int)CurrentPowerUpType);
            GameData.Instance.SaveData();
            StartCoroutine(api_general.update_PowerupWait());
        }
    }

    void FreezePowerUpPressed()
    {
        // Freeze time and multiplier follow the same steps but set no GameController flag here.
        if (GameData.POWERUP_FREEZE_TIME_COUNT > 0)
        {
            GameData.POWERUP_FREEZE_TIME_COUNT--;
            GameData.Instance.SaveData();          
            equippedInst.transform.FindChild("PowerupGrid/2/Icon").GetComponentInChildren<UILabel>().text = GameData.POWERUP_FREEZE_TIME_COUNT.ToString();
            setPanels();
            CurrentPowerUpType = PowerUpType.TYPE.FREEZE_TIME;
            GameData.CURRENT_POWERUP = CurrentPowerUpType;
            if (powerUpSprite != null)
            {
                powerUpSprite.spriteName = "powerUpEqpFreezeTime";
                powerUpSprite.collider.enabled = false;
                powerUpSprite.MakePixelPerfect();
            }
            GameData.Instance.UpdatePowerUpTime((int)CurrentPowerUpType);
            GameData.Instance.SaveData();
            StartCoroutine(api_general.update_PowerupWait());
        }
    }

    void MultiplierPowerUpPressed()
    {
        if (GameData.POWERUP_MULTIPLIER_COUNT > 0)
        {
            GameData.POWERUP_MULTIPLIER_COUNT--;
            GameData.Instance.SaveData();           
            equippedInst.transform.FindChild("PowerupGrid/3/Icon").GetComponentInChildren<UILabel>().text = GameData.POWERUP_MULTIPLIER_COUNT.ToString();
            setPanels();
            CurrentPowerUpType = PowerUpType.TYPE.MULTIPLIER;
            GameData.CURRENT_POWERUP = CurrentPowerUpType;
            if (powerUpSprite != null)
            {
                powerUpSprite.spriteName = "powerUpEqpBonusMulti";
                powerUpSprite.collider.enabled = false;
                powerUpSprite.MakePixelPerfect();
            }
            GameData.Instance.UpdatePowerUpTime((int)CurrentPowerUpType);
            GameData.Instance.SaveData();
            StartCoroutine(api_general.update_PowerupWait());
        }
    }

    void crosspressed()
    {        
        // setPanels writes "PowerUp Equipped", so the label is set back to "PowerUp Equip"
        // afterwards.
        setPanels();
        powerUpSprite.transform.parent.GetComponent<UILabel>().text = "PowerUp Equip";
    }

    void setPanels()
    {
        // Restores time, removes the equip screen and returns to the game screen.
        Time.timeScale = 1;
        powerUpSprite.transform.parent.GetComponent<UILabel>().text = "PowerUp Equipped";
        Destroy(equippedInst);
        previousPanel = currentPanel;
        currentPanel = gameInst;
        gameInst.SetActive(true);        
        Board.SetActive(true);
    }

    void showInventoryStore(string name, int boostName, string number)
    {       
        // Power-ups are uploaded on every call; the store label updates only if the store is open
        // with the named grid showing.
        StartCoroutine(api_general.update_Powers());
        if (storeInst != null && storegridInst.name == name)
        {
            storegridInst.transform.FindChild(number + "/Icon/Label").GetComponent<UILabel>().text = boostName.ToString();
        }
    }     

    /// <summary>
    /// Gives up on a server call after about 400 frames.
    /// </summary>
    public IEnumerator Loader_Timer()
    {
        // StartTime and stop are shared by the three timer coroutines, so starting one resets the
        // count of another. At 0.05 per frame the limit of 20 is passed after about 400 frames,
        // near 6.7 seconds at 60 frames per second.
        StartTime = 0;
        while (stop)
        {
            StartTime += 0.05f;
            if (StartTime > 20)
            {
                if (loading != null && loading.activeInHierarchy && !DestroyLoader)
                {
                    loading.SetActive(false);
                    // Stops every coroutine on this object, the pending server call included,
                    // before the connection popup.
                    StopAllCoroutines();                    
                    Refrence.popup_call("Please Check your Internet Connection.", true, false, "popup_created");
                }
                StartTime = 0;
                stop = false;
            }
            else if (!loading.activeInHierarchy)
            {
                // A hidden loader means the call finished, so the timer ends early.
                StartTime = 0;
                stop = false;
                StopCoroutine("Loader_Timer");
            }
            yield return 0;
        }
        // Clears DestroyLoader so the next timer may act again.
        DestroyLoader = false;
        yield return 0;
    }

    /// <summary>
    /// Gives up on a Facebook call after about 400 frames.
    /// </summary>
    public IEnumerator Facebook_Loader_Timer()
    {
        StartTime = 0;
        while (stop)
        {
            StartTime += 0.05f;
            if (StartTime > 20)
            {
                if (loading != null && loading.activeInHierarchy && !DestroyLoader)
                {
                    loading.SetActive(false);
                    StopAllCoroutines();
                    // On timeout this also disables the api_general and Login_FB components on
                    // this object.
                    GetComponent<api_general>().enabled = false;
                    GetComponent<Login_FB>().enabled = false;
                    Refrence.popup_call(" Please Check your Internet Connection.", true, false, "popup_created");
                }
                StartTime = 0;
                stop = false;
            }
            else if (!loading.activeInHierarchy)
            {
                SendLog.Log("in timer else", null);
                StartTime = 0;
                stop = false;
                StopCoroutine("Facebook_Loader_Timer");
            }
            yield return 0;
        }
        DestroyLoader = false;
        yield return 0;
    }

    /// <summary>
    /// Gives up on a purchase after about 400 frames.
    /// </summary>
    public IEnumerator InAppTimer()
    {
        // Unlike the other two timers, this one neither ends early when the loader hides nor stops
        // other coroutines.
        StartTime = 0;
        while (stop)
        {
            StartTime += 0.05f;
            if (StartTime > 20)
            {
                if (loading != null && loading.activeInHierarchy && !DestroyLoader)
                {
                    loading.SetActive(false);                    
                    Refrence.popup_call("Poor Internet Connection. You will be redirected when the connection is strong.", true, false, "popup_created");
                }
                StartTime = 0;
                stop = false;
            }
            yield return 0;
        }
        DestroyLoader = false;
        yield return 0;
    }

    /// <summary>
    /// Updates the bigger blast boost.
    /// </summary>
    /// <param name="count">Count.</param>
    public void UpdateBiggerBlastBoost(int count)
    {
        // Reports BoostType BOMB with 1, then adds count to BOOST_BOMB_COUNT, which slot 1 of the
        // boost grid shows.
        _callBack.UpdateBoost(BoostType.TYPE.BOMB, 1);
        GameData.BOOST_BOMB_COUNT += count;
        GameData.Instance.SaveData();
        showInventoryStore("BoostsGrid", GameData.BOOST_BOMB_COUNT, "1");
    }

    /// <summary>
    /// Updates the freeze time boost.
    /// </summary>
    /// <param name="count">Count.</param>
    public void UpdateFreezeTimeBoost(int count)
    {
         _callBack.UpdateBoost(BoostType.TYPE.FREEZE_TIME, 1);
        GameData.BOOST_FREEZE_TIME_COUNT += count;
        GameData.Instance.SaveData();
        showInventoryStore("BoostsGrid", GameData.BOOST_FREEZE_TIME_COUNT, "2");
    }

    /// <summary>
    /// Updates the multiplier boost.
    /// </summary>
    /// <param name="count">Count.</param>
    public void UpdateMultiplierBoost(int count)
    {
         _callBack.UpdateBoost(BoostType.TYPE.MULTIPLIER, 1);
        GameData.BOOST_MULTIPLIER_COUNT += count;
        GameData.Instance.SaveData();
        showInventoryStore("BoostsGrid", GameData.BOOST_MULTIPLIER_COUNT, "3");
    }

    /// <summary>
    /// Updates the bomb boost.
    /// </summary>
    /// <param name="count">Count.</param>
    public void UpdateBombBoost(int count)
    {
         // Reports BoostType BIGGER_BLAST with 1 and adds count to BOOST_BIGGER_BLAST_COUNT, shown
         // in slot 4.
         _callBack.UpdateBoost(BoostType.TYPE.BIGGER_BLAST, 1);
        GameData.BOOST_BIGGER_BLAST_COUNT += count;
        GameData.Instance.SaveData();
        showInventoryStore("BoostsGrid", GameData.BOOST_BIGGER_BLAST_COUNT, "4");
    }

    /// <summary>
    /// Updates the illegal boost.
    /// </summary>
    /// <param name="count">Count.</param>
    public void UpdateIllegalBoost(int count)
    {
         _callBack.UpdateBoost(BoostType.TYPE.ILLEGAL_SWIPE, 1);
        GameData.BOOST_ILLEGALSWIPE_COUNT += count;
        GameData.Instance.SaveData();
        showInventoryStore("BoostsGrid", GameData.BOOST_ILLEGALSWIPE_COUNT, "5");
    }

    /// <summary>
    /// Updates the bigger blast power up.
    /// </summary>
    public void UpdateBiggerBlastPowerUp()
    {
        // Power-ups grow one at a time and update slots 1 to 3 of the power-up grid.
        _callBack.UpdatePowerUp(PowerUpType.TYPE.BIGGER_BLAST, 1);
        GameData.POWERUP_BIGGER_BLAST_COUNT++;
        GameData.Instance.SaveData();
        showInventoryStore("PowerUpsGrid", GameData.POWERUP_BIGGER_BLAST_COUNT, "1");
    }

    /// <summary>
    /// Updates the freeze time power up.
    /// </summary>
    public void UpdateFreezeTimePowerUp()
    {
        _callBack.UpdatePowerUp(PowerUpType.TYPE.FREEZE_TIME, 1);        
        GameData.POWERUP_FREEZE_TIME_COUNT++;
        GameData.Instance.SaveData();
        showInventoryStore("PowerUpsGrid", GameData.POWERUP_FREEZE_TIME_COUNT, "2");
    }

    /// <summary>
    /// Updates the multiplier power up.
    /// </summary>
    public void UpdateMultiplierPowerUp()
    {
        _callBack.UpdatePowerUp(PowerUpType.TYPE.MULTIPLIER, 1); 
        GameData.POWERUP_MULTIPLIER_COUNT++;
        GameData.Instance.SaveData();
        showInventoryStore("PowerUpsGrid", GameData.POWERUP_MULTIPLIER_COUNT, "3");
    }

    /// <summary>
    /// Ons the bigger blast pressed.
    /// </summary>
    void OnBiggerBlastPressed()
    {
        // Uses the bomb count; with bombs left, no boost equipped and no move running, the UI Root
        // is told to enable it. The count itself is not lowered here.
        if (GameData.BOOST_BOMB_COUNT > 0 && !GameData.BOOST_EQUIPPED && IsMoveFinished)
        {
            GamePlayui.SendMessage("EnableBiggerBlast", SendMessageOptions.DontRequireReceiver);
            GameData.BOOST_EQUIPPED = false;
            UpdateLabels();
        }
        else if (GameData.BOOST_BOMB_COUNT == 0 && IsMoveFinished)
        {
            // With none left, time is frozen and the bomb offer is shown.
            Time.timeScale = 0;
            BoostPurchasePopUp("Buy_Bomb", "Bomb", "Blast", "2,000 Coins", "Blasts all near by candies!");           
        }
    }

    /// <summary>
    /// Ons the special blast pressed.
    /// </summary>
    void OnSpecialBlastPressed()
    {
        // Uses the bigger-blast count; the UI Root handles the blast.
        if (GameData.BOOST_BIGGER_BLAST_COUNT > 0 && IsMoveFinished)
        {
            GamePlayui.SendMessage("OnSpecialBlastPressed", SendMessageOptions.DontRequireReceiver);
            UpdateLabels();
        }
        else if (GameData.BOOST_BIGGER_BLAST_COUNT == 0 && IsMoveFinished)
        {
            Time.timeScale = 0;
            BoostPurchasePopUp("Buy_BiggerBlast", "BiggerBlast", "Explode", "2,000 Coins", "Blast all of the special candies!");           
        }
    }

    void OnupdatePressed()
    {
        // Lowers the bomb count here and refreshes the labels.
        if (GameData.BOOST_BOMB_COUNT > 0)
        {
            GamePlayui.SendMessage("OnupdatePressed", SendMessageOptions.DontRequireReceiver);
            GameData.BOOST_BOMB_COUNT--;
            UpdateLabels();
        }
    }

    /// <summary>
    /// Ons the extra time pressed.
    /// </summary>
    void OnExtraTimePressed()
    {
        // Extra time is refused while the extra-time indicator is showing; the purchase offer
        // needs no move running.
        if (GameData.BOOST_FREEZE_TIME_COUNT  > 0 && !Timer.activeInHierarchy)
        {
            EnableExtraTime();
            GameData.BOOST_FREEZE_TIME_COUNT--;
            // Timer levels show the indicator and start its countdown; moves levels refresh the
            // moves label with the new count.
            if (gameInst != null && GameData.CurrentGameType == GameType.TYPE.TIMER_LEVEL)
            {
                Timer.SetActive(true);
                UpdateLabels();
                gameInst.SendMessage("StartExtraTimerCalculation", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                UpdateLabels(GamePlayui.GetComponent<GameController>().GetCurrentMovesCount());
            }
        }
        else if (GameData.BOOST_FREEZE_TIME_COUNT == 0 && IsMoveFinished)
        {
            // With none left, time is frozen and the timer offer is shown.
            Time.timeScale = 0;
            BoostPurchasePopUp("Buy_Timer", "Timer", "5Secs", "3,000 Coins", "Add 15 seconds to your game!"); 
        }
    }

    /// <summary>
    /// Ons the illegal swipe pressed.
    /// </summary>
    void OnIllegalSwipePressed()
    {
        // The illegal-swipe boost marks a boost as equipped, which blocks the bomb and
        // illegal-swipe boosts until it is cleared.
        if (GameData.BOOST_ILLEGALSWIPE_COUNT > 0 && !GameData.BOOST_EQUIPPED && IsMoveFinished)
        {
            GamePlayui.SendMessage("EnableIllegalSwipe", SendMessageOptions.DontRequireReceiver);
            GameData.BOOST_EQUIPPED = true;
            UpdateLabels();
        }
        else if (GameData.BOOST_ILLEGALSWIPE_COUNT == 0 && IsMoveFinished)
        {
            Time.timeScale = 0;
            BoostPurchasePopUp("Buy_Swipe", "Illegal Swipe", "Swap", "3,000 Coins", "Switch any two candies!");   
        }
    }

    /// <summary>
    /// Ons the multiplier pressed.
    /// </summary>
    void OnMultiplierPressed()
    {
        // Doubles CURR_MULTIPLIER once per game; FinishGame or OnEndPressed halve it again, so
        // 0.034 becomes 0.068 and then 0.034.
        if (GameData.BOOST_MULTIPLIER_COUNT > 0 && !HasTappedMultiplierBoost && IsMoveFinished)
        {
            GameData.CURR_MULTIPLIER *= 2;
            HasTappedMultiplierBoost = true;
            GameData.BOOST_MULTIPLIER_COUNT--;
            UpdateLabels();
        }
        else if (GameData.BOOST_MULTIPLIER_COUNT == 0 && IsMoveFinished)
        {
            Time.timeScale = 0;
            BoostPurchasePopUp("Buy_Multiplier", "Multiplier", "Multiplier", "3,000 Coins", "Earn double coins for every swipe!");
        }   
    }

    /// <summary>
    /// A debug menu; Unity does not call it under this name.
    /// </summary>
    void OnGUI1()
    {
        GUILayout.BeginArea(new Rect(0, 0f, Screen.width / 2, Screen.height / 2));
        // Clears every saved pref without resetting the in-memory GameData.
        if (GUILayout.Button("ClearPrefs"))
        {
            PlayerPrefs.DeleteAll();
        }
        if (GUILayout.Button("TestData"))
        {
            GameData.Instance.ProvideTestData();
            UpdateLabels();
        }
        GUILayout.EndArea();
    }
    #endregion

    /// <summary>
    /// Raises the application quit event.
    /// </summary>
    void OnApplicationQuit()
    {
        // Saves GameData and then flushes PlayerPrefs to disk before the application exits.
        GameData.Instance.SaveData();
        PlayerPrefs.Save();
    }
}
