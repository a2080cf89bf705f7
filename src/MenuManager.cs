/*
 * Drives the main menu and the switch to and from a game round. Awake registers for "SelectMenu"
 * messages and takes the five menu screens from the first five children of main; Start hides them
 * all and enables the object factory a second later, and StartMenu later shows the main screen.
 * Touches are raycast just before each render, against menu buttons first and then menu arrows.
 * Pressed names come back through OnSelectMenu, which routes to SelectOnMain or SelectOnGame by
 * GD.ArState, while ToGame and ToMain swap the game container under a fade.
 */
using UnityEngine;
using System.Collections;
using Quadavik.XmlData;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using Quadavik.SaveSystem;

public class MenuManager : MonoBehaviour
{
    static MenuManager instance;
    public static MenuManager GetInstance { get { return instance; } }

    [SerializeField] GameObject main = null;
    
    [SerializeField] GameObject gamePrefab = null;

    [SerializeField] GameObject shadowPlane;

    MenuController menu_Main;
    Menu_SinglePlay menu_Singleplay;
    Menu_Multiplayer menu_Multiplay;
    Menu_Customize menu_Customize;
    Menu_Option menu_Option;

    GameObject gameContainer;

    MenuController currentMenu;
    GameData GD;

    GameObject _selectedButton;
    /// <summary>
    /// Setting a new object deselects the previous one and selects the new one; both objects must
    /// carry a UI_ContainerButton.
    /// </summary>
    public GameObject selectedButton {
        get { return _selectedButton; }
        set
        {
            if(_selectedButton != null) _selectedButton.GetComponent<UI_ContainerButton>().OnDeselect();
            _selectedButton = value;
            value.GetComponent<UI_ContainerButton>().OnSelect();
        }
    }

    /// <summary>
    /// False until the first StartMenu call; Menu_Option only saves on close once it is true.
    /// </summary>
    public bool isStart { get; private set; }
    
    public GameObject backButton{ get; set; }

    /// <summary>
    /// Retries counted since the last advert, compared with SystemValues.countOfADS in
    /// SelectOnGame.
    /// </summary>
    int countOfADS = 0;

    public bool isShowTutorial = false;
    public bool isDebugMode = false;

    void Awake()
    {
        instance = this;
        GD = GameData.GetInstance;

        // BroadcastMessage delivers by method name, so OnSelectMenu must keep this name;
        // MessageManager's Awake has to have run first, since its instance is read here.
        MessageManager.GetInstance.RegisterListener(new Listener("SelectMenu", this.gameObject, "OnSelectMenu"));

        Transform tr = main.transform;
        // The child order under main is fixed: main, single play, multiplayer, customize, option.
        menu_Main = tr.GetChild(0).GetComponent<MenuController>();
        menu_Singleplay = tr.GetChild(1).GetComponent<Menu_SinglePlay>();
        menu_Multiplay = tr.GetChild(2).GetComponent<Menu_Multiplayer>();
        menu_Customize = tr.GetChild(3).GetComponent<Menu_Customize>();
        menu_Option = tr.GetChild(4).GetComponent<Menu_Option>();

        isShowTutorial = false;
        isDebugMode = false;
        
    }

    void Start()
    {
        print("[MM] InitMainMenu");
        Time.timeScale = 1;

        // Every screen starts hidden; currentMenu is set to the main screen so the first
        // ChangeMenu hides it before showing the next.
        menu_Main.TurnMenuVisible(false);
        menu_Option.TurnMenuVisible(false);
        menu_Singleplay.TurnMenuVisible(false);
        menu_Multiplay.TurnMenuVisible(false);
        menu_Customize.TurnMenuVisible(false);
        currentMenu = menu_Main;

        main.SetActive(false);

        shadowPlane.SetActive(false);

        // Invoke finds SetObjectFactory by name and waits one second of scaled time, which runs at
        // normal speed because timeScale was just set to 1.
        Invoke("SetObjectFactory", 1);
    }

    void Update()
    {
        // The device back key goes to the round while one is showing, else to the menus.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GD.ArState == ARSTATE.GAME)
                GameController.GetInstance.OnBackButton();
            else
                OnBackButton();
        }
    }

    void OnEnable()
    {
        // Added here and removed in OnDisable, so touch handling runs once per rendered frame only
        // while this component is enabled.
        Application.onBeforeRender += RayController;
    }

    void OnDisable()
    {
        Application.onBeforeRender -= RayController;
    }

    void SetObjectFactory()
    {
        GD.gdWorker.objectFactory.SetActive(true);
        GD.factory = GD.gdWorker.objectFactory.GetComponent<ObjectFactory>();
    }

    #region ray spawn
    //ray spawn
    void RayController()
    {

        // Rays are blocked while GD.isRayLocked is set, as during the tutorial prompt, and when
        // the first touch is over a UI element.
        if (!GD.isRayLocked && Input.touchCount > 0)
        {
            if (!EventSystem.current.IsPointerOverGameObject(0))
            {
                // Only the first touch is read, and only in the frame it begins, so a held finger
                // doesn't repeat the press.
                Touch touch = Input.GetTouch(0);
                //touch or tab event
                if (touch.phase == TouchPhase.Began)
                {
                    GoRay(Camera.main.ScreenPointToRay(touch.position));
                }
            } 
        }
        
    }

    void GoRay(Ray ray)
    {
        RaycastHit hit;
            bool is_Something_Select = false;
            // Buttons are tested first on the MenuButton layer; a hit selects the collider's
            // parent and returns, so an arrow behind a button is not reached.
            int layerMask = 1 << LayerMask.NameToLayer("MenuButton");
            if (Physics.Raycast(ray, out hit, 1000, layerMask))
            {
                GameObject newButton = hit.transform.parent.gameObject;

                SelectButton(newButton);
                is_Something_Select = true;
            }
            if (is_Something_Select)
                return;

            layerMask = 1 << LayerMask.NameToLayer("MenuArrow");
            if (Physics.Raycast(ray, out hit, 1000, layerMask))
            {
                // Arrow colliders are told apart by name: a ColliderC prefix means the centre,
                // ColliderL means left and any other name counts as right; InputLR gets the name
                // of the collider's parent, e.g. Button_BGMVolume in Menu_Option.
                if (hit.transform.name.StartsWith("ColliderC"))
                {
                    currentMenu.InputCenter();
                }
                else
                {
                    currentMenu.InputLR((hit.transform.parent.name), hit.transform.name.StartsWith("ColliderL"));
                }
            }
    }

    void SelectButton(GameObject newButton)
    {
        UI_ContainerButton button = newButton.GetComponent<UI_ContainerButton>();
        // A tap only marks a stage button as selected and submits it only while it is locked; any
        // other button is submitted straight away.
        if (newButton.name.StartsWith("Button_Stage"))
        {
            selectedButton = newButton;

            if (button.IsLock)
            {
                button.OnSubmit();
            }
            return;
        }
        button.OnSubmit();
    }
    #endregion


    //**Game**
    void OpenGameMenu()
    {
        
        // The Single and Multi buttons set GD.isTogether, which picks the screen opened here.
        if (GD.isTogether)
            ChangeMenu(menu_Multiplay);
        else
        {
            ChangeMenu(menu_Singleplay);
        }
    }

    void ToMain()
    {
        // The callback runs once the fade-out ends: the round is ended before its container is
        // destroyed, the menu and background are restored, ArState returns to MAIN so input routes
        // to the menu again, and the fade-in starts before the save.
        SceneMover.GetInstance.SwitchFade(false, () =>
        {
            if (gameContainer != null)
            {
                BackgroundManager.GetInstance.OnRevive();
                GameController.GetInstance.ForceGameEnd();
                Destroy(gameContainer);
            }
            MainUIManager.GetInstance.OnSwitchMainUI(true);
            //when FadeoutEnd
            main.SetActive(true);
            GD.audio.PlayBGM(AudioManager.BGM.Main_Day, true);

            BackgroundManager.GetInstance.InitBackground(true);

            OpenGameMenu();
            SystemValues.localMulti.ClearCount();
            SystemValues.localMulti.ClearPoint();
            GameData.GetInstance.ArState = ARSTATE.MAIN;
            Time.timeScale = 1;
            SceneMover.GetInstance.SwitchFade(true);
            SaveDataManager.GetInstance.Save();

        });
        
    }

    void ToGame()
    {
        // Saving and the scene swap wait until the fade-out has finished.
        SceneMover.GetInstance.SwitchFade(false, () =>
        {
            SaveDataManager.GetInstance.Save();
            StartCoroutine(_ToGame());
        });
        
    }

    IEnumerator _ToGame()
    {
        // On a retry the running round is ended and its container destroyed first.
        if (gameContainer != null)
        {
            GameController.GetInstance.ForceGameEnd();
            Destroy(gameContainer);
        }
        MainUIManager.GetInstance.OnSwitchMainUI(false);
        BackgroundManager.GetInstance.OnRevive();
        // Destroy takes effect at the end of the frame, so waiting one frame lets the old
        // container go before the new one is made.
        yield return null;
        //when FadeoutEnd
        main.SetActive(false);

        // Hard rounds play Inside_01, every other difficulty Inside_02.
        GD.audio.PlayBGM((GD.difficult == DIFFICULT.HARD ? AudioManager.BGM.Inside_01 : AudioManager.BGM.Inside_02), true);
            
        GameObject game = Instantiate(gamePrefab, transform.position, transform.rotation);
        // The round is parented to GameData's anchor when there is one, otherwise left at the
        // scene root.
        game.transform.parent = GameData.GetInstance.anchor == null ? null : GameData.GetInstance.anchor.transform;
        gameContainer = game;
        // From here on, SelectMenu messages and the back key are routed to the game handlers.
        GameData.GetInstance.ArState = ARSTATE.GAME;
        SystemValues.reviveCount = 0;
        Time.timeScale = 1;
        SceneMover.GetInstance.SwitchFade(true);
    }

    void OnSelectMenu(StandardMessage m)
    {
        // The message value carries the name of the pressed button.
        string buttonName = m.MessageValue;
        if (GameData.GetInstance.ArState == ARSTATE.GAME)
        {
            SelectOnGame(buttonName);
        }
        else
        {
            SelectOnMain(buttonName);
        }
    }

    void SelectOnMain(string buttonName)
    {
        switch (buttonName)
        {
            case "Button_Single":
                GD.isTogether = false;
            OpenGameMenu();
                break;

            case "Button_Multi":
                GD.isTogether = true;
            OpenGameMenu();
            break;

            case "Button_Trophy":
                AchievementAR.GetInstance.OnShowAchievement();
                break;
            case "Button_Leaderboard":
                // -1 is passed for the overall board; the stage board passes the index of the
                // current difficulty and container mode.
                LeaderboardAR.GetInstance.OnShowLeaderBoard(-1);
                break;
            case "Button_Leaderboard_Stage":                
                LeaderboardAR.GetInstance.OnShowLeaderBoard(GameData.ModeIndex(GD.difficult, GD.containerMode));
                break;
            case "Button_Customize":
                ChangeMenu(menu_Customize);
                
                break;
            case "Button_Options":
                ChangeMenu(menu_Option);
                break;

            case "Button_Buy":
                menu_Customize.OnBuyCustomContanier();
                break;
            case "Button_RestorePurchase":
                menu_Option.OnRestorePurchase();
                break;
            
            case "Button_Play":
                // Nothing starts when GD.CanUnlock fails; Menu_SinglePlay also locks the play
                // button in that case.
                if (GD.CanUnlock())
                {
                    // The tutorial is offered only for easy, basic, single-player play, and only
                    // until IsTutorialCheck is set, unless cheats are enabled.
                    if ((GD.difficult == DIFFICULT.EASY && GD.containerMode == CONTAINERMODE.BASIC && !GD.isTogether) &&
                    (SystemValues.enableCheat || !SaveDataManager.GetInstance.IsTutorialCheck))
                    {
                        // The flag is set before the prompt appears, so the prompt is offered once
                        // even if declined; rays stay locked until an answer comes back.
                        SaveDataManager.GetInstance.IsTutorialCheck = true;
                        GD.isRayLocked = true;
                        MainUIManager.GetInstance.OnShowTutorial((bool isYes) =>
                        {
                            GD.isRayLocked = false;
                            if (isYes)
                            {
                                GD.SetGameMode(DIFFICULT.TUTORIAL);
                                GD.SetContainerMode(CONTAINERMODE.TUTORIAL);
                                ToGame();
                            }
                            else
                            {
                                PlayGame();
                            }
                        });
                    }else
                    {
                        PlayGame();
                    }
                }
                else
                {
                    Debug.Log("Can't unlock this mode");
                }

                break;

            case "Button_Credits":
                
                break;

            case "Button_Back":
            case "Button_LocalBack":
                // Both back buttons reset the selection to single-player easy basic before
                // returning to the main screen.
                GD.isTogether = false;
                GD.SetGameMode(DIFFICULT.EASY);
                GD.SetContainerMode(CONTAINERMODE.BASIC);
                ChangeMenu(menu_Main);
                break;

            case "Button_Quit":
                Application.Quit();
                break;
            default:
                //Stage
                if (currentMenu == menu_Singleplay)
                {
                    // Any other name that starts with Button_Select starts a round, but only from
                    // the single-play screen.
                    if (buttonName.StartsWith("Button_Select"))
                    {
                        ToGame();
                    }
                }
                break;
        }
    }

    void SelectOnGame(string buttonName)
    {
        switch (buttonName)
        {
            case "Resume":
                GameController.GetInstance.ChangeStateBefore();
                break;
            case "Retry":
            // The retry is wrapped in a delegate so it can run at once or as the advert's
            // callback.
            System.Action retrySet = delegate
            {
                bool canRetry = true;
                // A tutorial round is retried as easy basic.
                if (GD.containerMode == CONTAINERMODE.TUTORIAL)
                {
                    GD.SetGameMode(DIFFICULT.EASY);
                    GD.SetContainerMode(CONTAINERMODE.BASIC);
                }
                if (GD.isTogether)
                {
                    // A multiplayer retry costs SystemValues.priceToMulti coins; without enough
                    // coins the buy-coin panel opens and no round starts.
                    if (GD.isTogether && SystemValues.priceToMulti > GD.userCoin)
                    {
                        MainUIManager.GetInstance.OnShowBuyCoin();
                        canRetry = false;
                    }
                    else
                    {
                        GD.userCoin -= SystemValues.priceToMulti;
                    }
                }
                if (canRetry)
                    ToGame();
            };
            if (!SystemValues.enableCheat)
            {
                // Trace with countOfADS set to 3: the first two retries run at once, and the third
                // shows the advert, resets the counter and leaves the retry to the advert's
                // callback.
                if (++countOfADS >= SystemValues.countOfADS)
                {
                    countOfADS = 0;
                    UnityAdsHelper.Getinstance.ShowSkipedAd(retrySet);
                    break;
                }
            }

            retrySet();
            break;
        case "Rematch":
            break;
        case "Quit":
            ToMain();
            break;

        case "Continue":
            // Continue always restarts as easy basic.
            GD.SetGameMode(DIFFICULT.EASY);
            GD.SetContainerMode(CONTAINERMODE.BASIC);
            ToGame();
            break;
        }
    }

    void ChangeMenu(MenuController menu)
    {
        // The old screen is hidden first, so its FCloseMenu, such as Menu_Option's save, runs
        // before the next screen's FOpenMenu.
        if (currentMenu != null)
        {
            currentMenu.TurnMenuVisible(false);
        }
        currentMenu = menu;
        currentMenu.TurnMenuVisible(true);
    }

    void PlayGame()
    {
        if (!GD.isTogether)
        {
            UI_ModeButton btn = null;
            // In single play the selected mode button decides: if it is locked, GD.GetUnlockCount
            // coins are spent to unlock it, or the buy-coin panel opens, and either way no round
            // starts on this press.
            if ((btn = selectedButton.GetComponent<UI_ModeButton>()).IsLock)
            {
                int unlockCount = GD.GetUnlockCount();
                if (GD.userCoin >= unlockCount)
                {
                    GD.userCoin -= unlockCount;
                    btn.UnlockEffect(() =>
                    {
                    });
                }else
                {
                    MainUIManager.GetInstance.OnShowBuyCoin();
                }

                return;
            }
        }
        // Multiplayer charges SystemValues.priceToMulti coins before starting.
        if (GD.isTogether)
        {
            if (GD.isTogether && SystemValues.priceToMulti > GD.userCoin)
            {
                MainUIManager.GetInstance.OnShowBuyCoin();
                return;
            }
            else
            {
                GD.userCoin -= SystemValues.priceToMulti;
            }
        }
        ToGame();
    }

    public void StartMenu()
    {
        main.SetActive(true);
        shadowPlane.SetActive(true);
        GameData.GetInstance.ArState = ARSTATE.MAIN;
        GD.audio.PlayBGM(AudioManager.BGM.Main_Day, true);
        MainUIManager.GetInstance.OnSwitchMainUI(true);
        BackgroundManager.GetInstance.InitBackground(false);

        if (!isStart)
        {
            // When App started....
            isStart = true;
            // Only on the first call in a session is the value stored under UserData.ETC.Version
            // incremented, counting launches.
            int version = SaveDataManager.GetInstance.GetUserData<int>(UserData.DATATYPE.ETC, UserData.ETC.Version);
            version++;// Increasement launch Count
            SaveDataManager.GetInstance.SetUserData(version, UserData.DATATYPE.ETC, UserData.ETC.Version);
        }
        ChangeMenu(menu_Main);
    }

    #region In-Game
    public void OnBackButton()
    {
        // backButton is the last button of the open screen, or the one Menu_SinglePlay sets, and
        // it is submitted like a tap.
        if(backButton != null)
        {
            SelectButton(backButton);
        }
    }
    #endregion

    #region EasterEgg
    /// <summary>
    /// Red, green and blue are each 0x9e out of 0xff, giving a gray with full alpha.
    /// </summary>
    public static readonly Color Color_MenuLocked_Dard = new Color(0x9e / (float)0xff, 0x9e / (float)0xff, 0x9e / (float)0xff);
    string data;
    public void EESave()
    {
        // The string returned by Save is kept in memory for EEMerge and stays null until this has
        // run.
        data = SaveDataManager.GetInstance.Save();
    }

    public void EEMerge()
    {
        SaveDataManager.GetInstance.Merge(data);
    }
    #endregion
}
