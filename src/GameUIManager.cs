/*
 * Drives the in-game UI by keeping exactly one resultMenus panel active, chosen by its MENU index.
 * Game state callbacks switch panels, and button callbacks either forward to GameController or
 * broadcast SelectMenu messages. The rescan path hides the menus and forces normal time, and
 * OnRevertMenu restores both afterwards. OnGameStart must run before the pause and item buttons
 * are used, because it fills the GameController and MenuManager references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameUIManager : UIManager
{
    private static GameUIManager instance;
    public static GameUIManager GetInstance { get { return instance; } }

    [SerializeField] private GameObject[] resultMenus;
    [SerializeField] private GameObject turorialMenus;

    GameController GC;
    MenuManager MM;
    GameData GD;
    MessageManager Messenger;
    
    /// <summary>
    /// Values before Count index resultMenus, so the array needs at least five panels in this
    /// order; None matches no panel and hides them all.
    /// </summary>
    private enum MENU
    {
        Game,
        Pause,
        Result,
        Revive,
        Result_Multi,
        Count,
        None
    }

    /// <summary>
    /// Looks the component up on every access instead of caching it.
    /// </summary>
    public Menu_Game menuGame { get { return resultMenus[(int)MENU.Game].GetComponent<Menu_Game>(); } }

    MENU menu;
    float beforeTime;
    bool isRescan;
    MENU before = MENU.None;

    protected override void OnAwake()
    {
        instance = this;
        GD = GameData.GetInstance;
        Messenger = MessageManager.GetInstance;

        SwitchMenu(MENU.None);
    }
    protected override void OnStart()
    {
    }

    public void OnGameStart()
    {
        GC = GameController.GetInstance;
        MM = MenuManager.GetInstance;

        SwitchMenu(MENU.Game);

        turorialMenus.SetActive(GD.isTutorial);
    }

    public void OnChangeStatePause()
    {
        SwitchMenu(MENU.Pause);
    }

    public void OnChangeStateStandby()
    {
        SwitchMenu(MENU.Game);
    }

    public void OnChangeStateGamePlay()
    {
        SwitchMenu(MENU.Game);
    }

    public void OnChangeStateGameEnd(bool isClear)
    {
        // Together play uses the multiplayer result panel; the GetComponent call below needs a
        // ResultMobile on whichever panel is chosen.
        MENU switchMenu = GD.isTogether ? MENU.Result_Multi : MENU.Result;
        SwitchMenu(switchMenu);

        resultMenus[(int)switchMenu].GetComponent<ResultMobile>().ResultProcess(isClear);
    }

    public void OnCheckRevive()
    {
        SwitchMenu(MENU.Revive);
    }


    //Callback>>>>
    public void OnButtonPause()
    {
        GC.OnStartPressed();
    }
    public void OnButtonItem()
    {
        // During the tutorial, one canUseItem grant allows a single item press, and the flag is
        // cleared before the press is forwarded.
        if (GD.isTutorial)
        {
            if (TutorialController.GetInstance.canUseItem)
            {
                TutorialController.GetInstance.canUseItem = false;
                GC.OnBPressed();
            }
        }
        else
        {
            GC.OnBPressed();
        }
    }
    //<<<<

    //Callback>>>>
    public void OnButtonResume()
    {
        SwitchMenu(MENU.Game);
        
        Messenger.SendToListeners(new StandardMessage(gameObject, "SelectMenu", "Resume"));
    }
    public void OnButtonRetry()
    {
        Messenger.SendToListeners(new StandardMessage(gameObject, "SelectMenu", "Retry"));
    }
    public void OnButtonQuit()
    {
        SwitchMenu(MENU.None);

        if (GD.isTutorial)
            TutorialUI.GetInstance.SwitchFocus(false);

        Messenger.SendToListeners(new StandardMessage(gameObject, "SelectMenu", "Quit"));
    }

    public void OnButtonScan()
    {
        StartCoroutine("ButtonScan");
    }
    System.Collections.IEnumerator ButtonScan()
    {
        // Remembers the open panel so OnRevertMenu can bring it back.
        before = menu;
        SwitchMenu(MENU.None);
        turorialMenus.SetActive(false);
        // Waits one frame after hiding the panels, then saves the current time scale and runs at
        // normal speed while the scene is recentred.
        yield return null;

        beforeTime = Time.timeScale;
        Time.timeScale = 1;
        isRescan = true;

        ARSetter.GetInstance.Recenter();
    }

    public void OnRevertMenu()
    {
        // Acts only after a scan started through ButtonScan, so a stray call leaves the menu and
        // the time scale untouched.
        if (isRescan)
        {
            Debug.Log("On revert menu : game");
            SwitchMenu(before);
            turorialMenus.SetActive(GD.isTutorial);
            BackgroundManager.GetInstance.OnRecenter();
            ZoneController.GetInstance.FixedPhysic();
            Time.timeScale = beforeTime;
            isRescan = false;
        }
    }
    //<<<<

    //Callback>>>>
    public void OnButtonLeaderboard()
    {
        if (!GD.isShowingResultMenu)
        {
            LeaderboardAR.GetInstance.OnShowLeaderBoard(GameData.ModeIndex(GD.difficult, GD.containerMode));
        }
    }

    public void OnButtonAchievement()
    {
        if (!GD.isShowingResultMenu && !GD.isTutorial)
            Social.ShowAchievementsUI();
    }
    //<<<<

    void SwitchMenu(MENU type)
    {
        // Example: Pause (1) activates resultMenus[1] and deactivates indices 0, 2, 3 and 4.
        for (int i = 0; i < (int)MENU.Count; i++)
        {
            resultMenus[i].SetActive(type == (MENU)i);
        }
        menu = type;
    }
}
