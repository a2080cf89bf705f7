/*
 * Runs one round of a Unity container-stacking game. Start sets the item odds, the per-type
 * remaining counts and the tower, then OnGameStart enters GAMEPLAY. ChangeState moves between
 * STANDBY, GAMEPLAY, PAUSE, GAMEOVER and CLEAR, and the Updates and CheckBoxState coroutines poll
 * that state every frame. OnContainerHitGround decides each landing. A container matching
 * nextColor, or any container under LIFESAVER or removal, scores, lowers the counts, advances the
 * turn and picks the next color; any other container explodes and ends the game. Items drawn on
 * landing are stored per player, fired by OnBPressed and ended by a timed Invoke of EndItemEffect.
 * Listeners learn of score, count and timer changes through MessageManager messages.
 */
using Quadavik.Game;
using Quadavik.Game.GameMode;
using Quadavik.SaveSystem;
using SWS;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

// 게임 오브젝트에 컴포넌트로 부착되어 게임 시작에 관여합니다.
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until this component has woken; a later GameController's
    /// Awake would replace it.
    /// </summary>
    private static GameController _instance;

    /// <summary>
    /// Instance of the GameController.
    /// </summary>
    public static GameController GetInstance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Per-type budgets that GetRandomColor, GetRandomContainer and GetRandomItem decrement on each
    /// accepted draw, so a type stops being chosen once its budget reaches zero.
    /// </summary>
    private int[] remainingColorTypeCount;
    private int[] remainingContainerTypeCount;
    private int[] remainingItemTypeCount;

    /// <summary>
    /// BeginItemEffect sets this to the item's duration just before it sets remainingItemTime. It
    /// is the divisor of the timer fraction.
    /// </summary>
    private float totalItemTime = 1f;
    private float _remainingItemTime;
    private float remainingItemTime
    {
        get
        {
            return _remainingItemTime;
        }
        set
        {
            _remainingItemTime = value;
            // Sends the fraction of item time left, from 1 down to 0. It divides by totalItemTime,
            // which is 1 until the first timed item, so early sends are 0.
            messenger.SendToListeners(new FloatChangeMessage(gameObject, "ItemTimerChange", "Nothing", _remainingItemTime / totalItemTime));
        }
    }

    /// <summary>
    /// Found with FindObjectOfType in Awake; it owns the tower, its containers array and the saving
    /// and rebuilding used by revive and RULER.
    /// </summary>
    public ZoneController zone { get; private set; }

    #region 게임 상태
    public GameState STATE { get; set; }  // 게임 상태
    public bool isGameOver
    {
        get
        {
            return STATE.Equals(GameState.GAMEOVER);
        }
    }
    public bool isEndAllGames { get; set; }
    #endregion


    #region Score_
    // 컨테이너 개수 관련 변수
    private int _ContainerCount;
    public int ContainerCount
    {
        get
        {
            return _ContainerCount;
        }
        set
        {
            _ContainerCount = value;
            // Shows stacked versus capacity, capacity being floors for the difficulty times
            // containers per line; with 6 floors and 5 lines, 12 stacked reads "12 / 30".
            string text = string.Format("{0} / {1}", _ContainerCount, SystemValues.MAX_CONTAINER_FLOOR[(int)GD.difficult] * SystemValues.MAX_CONTAINER_LINE);
            messenger.SendToListeners(new StandardMessage(gameObject, "ContainerScoreChange", text));
        }
    }

    // 점수 관련 변수
    public int Score_Container { get; set; }
    public int Score_RiskBonus { get; set; }
    public float Score_ClearBonus { get; set; }
    private float _score;
    public float Score
    {
        get { return _score; }
        set
        {
            _score = value;
            // In shared play the value is still stored but no ScoreChange message goes out, so the
            // score UI does not update.
            if (!GD.isTogether)
            {
                messenger.SendToListeners(new StandardMessage(gameObject, "ScoreChange", _score.ToString()));
            }
        }
    }

    private int dropCount;
    #endregion


    /// <summary>
    /// Updated only when the touch ray hits a collider. It then holds that collider's parent
    /// ContainerBox, or null if there is none. A ray that misses leaves the previous value.
    /// </summary>
    public ContainerBox selectedContainer { get; private set; }

    /// <summary>
    /// Starts at half the max floor and rises 0.5 per accepted landing. RefreshContainerHidden
    /// floors it, so two landings lift the reveal line by one floor, e.g. 3 → 3.5 → 4.
    /// </summary>
    public float HideAboveFloor { get; private set; }

    public bool isTouchedContainer { get; set; }

    private bool isUseItem;
    private GameState STATEbeforePause;
    private GameResult gameResult;

    /// <summary>
    /// One stored item per player; currentItem reads and writes whichever slot belongs to
    /// currentPlayer.
    /// </summary>
    private ItemType currentItemP1;
    private ItemType currentItemP2;

    public ItemType currentItem
    {
        get
        {
            ItemType type = ItemType.NONE;
            if (currentPlayer == PlayerTurn.P1)
            {
                type = currentItemP1;
            }
            else
            {
                type = currentItemP2;
            }
            return type;
        }
        set
        {
            // Only the current player's slot changes. Assigning currentItem to itself keeps the
            // value but redraws the item icon, and OnGameStart and NextPlayerTurn use that.
            var isP1 = currentPlayer == PlayerTurn.P1;
            currentItemP1 = isP1 ? value : currentItemP1;
            currentItemP2 = isP1 ? currentItemP2 : value;
            if (value == ItemType.NONE)
            {
                menuGame.SetItemImage(ItemType.NONE);
            }
            else
            {
                menuGame.SetItemImage(isP1 ? currentItemP1 : currentItemP2);
            }
        }
    }
    private ItemType _activeItem;
    public ItemType activeItem
    {
        get
        {
            return _activeItem;
        }
        set
        {
            // NONE clears the active-item overlay (alpha 0); any other item shows its sprite at
            // alpha 0.33.
            var isNone = value == ItemType.NONE;
            menuGame.SetItemActive(isNone ? null : GD.GetItemSprite(value), new Color(1, 1, 1, isNone ? 0 : 0.33f));
            _activeItem = value;
        }
    }
    public PlayerTurn currentPlayer { get; set; }
    public int CoinOfDrop { get; private set; }

    private ColorType nextColor;

    private GameData GD;
    private MenuManager MM;
    private Menu_Game menuGame;
    private MessageManager messenger;
    private Transform myTransform;
    private int currentTurn = 1;
    /// <summary>
    /// Lowered by one each time SkipTurn shifts the floor multipliers.
    /// </summary>
    private int m_iRiskBonusFloor = 9;
    private GameObject SceneLight;

    private TutorialController eventReceiver;

    // UI관리
    private GameUIManager uiManager;

    // 실시간 컨테이너의 갯수
    private int[] remainingCount = new int[5] { 0, 0, 0, 0, 0 };

    // 실시간 컨테이너의 전체 갯수
    private int remainingContainerCount
    {
        // Sums every color from Red up to Type_Max; the level is cleared when this reaches zero.
        get
        {
            int cnt = 0;
            for (ColorType type = ColorType.Red; type < ColorType.Type_Max; ++type)
            {
                cnt += remainingCount[(int)type];
            }
            return cnt;
        }
    }

    /// <summary>
    /// Saved when entering PAUSE and restored by ChangeStateBefore, so a LIFESAVER slow-motion
    /// scale of 0.25 comes back after resuming rather than being reset to 1.
    /// </summary>
    private float timeScaleBeforePause = 1.0f;

    /// <summary>
    /// Lucky tracking: fallingbox counts boxes currently out of the area, and luckyCount counts
    /// landings while isCheckLucky is set.
    /// </summary>
    private bool isCheckLucky;
    private int fallingbox;
    private int luckyCount;

    // 위험보너스 계수
    private List<float> scoreMultiByFloor = new List<float>() { 1.0f, 0.9f, 0.8f, 0.7f, 0.6f, 0.5f, 0.4f, 0.3f, 0.2f, 0.0f };

    /// <summary>
    /// Gathers the shared managers before any Start runs. The tutorial receiver is looked up only
    /// in tutorial mode, and OnContainerHitGround calls it only then.
    /// </summary>
    private void Awake()
    {
        Debug.Log("[Game Controller] On Awake");

        // 현업에선 이렇게 쓰지 않음.
        _instance = this;

        GD = GameData.GetInstance;
        uiManager = GameUIManager.GetInstance;
        messenger = MessageManager.GetInstance;
        MM = FindObjectOfType<MenuManager>();
        zone = FindObjectOfType<ZoneController>();

        if (GD.isTutorial)
        {
            eventReceiver = FindObjectOfType<TutorialController>();
        }

        myTransform = transform;
        menuGame = uiManager.menuGame;
    }

    void Start()
    {
        // Started by name so their names can be stored and used again by OnEnable and OnRevive.
        StartCoroutine("Updates");
        StartCoroutine("CheckBoxState");

        // Order matters: the item and count tables must exist before any draw, and
        // InitContainerToZone must fill remainingCount before OnGameStart calls SetNextContainer.
        InitItem();     // 난이도별 아이템 확률
        InitModes();    // Modes 초기화
        InitContainerToZone();

        OnGameStart();
        GD.audio.SetPtich(1.0f);
    }

    #region COROUTINE
    /// <summary>
    /// Empty until each coroutine first runs. Unity calls OnEnable before Start, so the first
    /// enable restarts nothing, and only a later re-enable (after Unity stopped the coroutines on
    /// disable) starts them again.
    /// </summary>
    private string ienumeratorUpdates = string.Empty;
    private string ienumeratorCheckBoxState = string.Empty;

    void OnEnable()
    {
        if (!string.IsNullOrEmpty(ienumeratorUpdates))
        {
            StartCoroutine(ienumeratorUpdates);
        }
        if (!string.IsNullOrEmpty(ienumeratorCheckBoxState))
        {
            StartCoroutine(ienumeratorCheckBoxState);
        }
    }

    private IEnumerator Updates()
    {
        ienumeratorUpdates = "Updates";
        while (true)
        {
            switch (STATE)
            {
                case GameState.GAMEPLAY:
                    // Counts down with scaled Time.deltaTime, so during LIFESAVER (timeScale 0.25)
                    // it drains at a quarter speed, in step with the Invoke that ends the effect.
                    if (remainingItemTime > 0.0f)
                    {
                        remainingItemTime -= Time.deltaTime;
                    }
                    // A touch that begins over a container pushes it along the ray; touches over
                    // Unity UI (finger 0) stay with the UI.
                    if (!GD.isRayLocked && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(0))
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit) && (selectedContainer = hit.transform.GetComponentInParent<ContainerBox>()) != null)
                            selectedContainer.ContactToRay(hit.point, ray.direction);
                    }
                    break;

                case GameState.CLEAR:
                    break;

                case GameState.GAMEOVER:
                    break;

                case GameState.PAUSE:
                    break;
            }

            yield return null;
        }
    }

    private IEnumerator CheckBoxState()
    {
        ienumeratorCheckBoxState = "CheckBoxState";
        // Stops at CLEAR or GAMEOVER. A revive restarts it, and so does OnEnable if the object is
        // re-enabled.
        while (STATE != GameState.CLEAR && STATE != GameState.GAMEOVER)
        {
            // A window opens once two or more boxes are out of the area and closes when none are.
            // It records landings minus one, never below zero, e.g. three landings in the window
            // record 2.
            if (!isCheckLucky && fallingbox >= 2)
            {
                luckyCount = 0;
                isCheckLucky = true;
            }
            else if (isCheckLucky && fallingbox <= 0)
            {
                int achieve = luckyCount - 1;

                if (achieve < 0)
                {
                    achieve = 0;
                }

                GD.achievement.RecordProgress(UserData.PROGRESS.Lucky, achieve);

                isCheckLucky = false;
                luckyCount = 0;
            }

            yield return null;
        }
    }
    #endregion

    #region Item in Zone
    /// <summary>
    /// Events fed to OnChangeBoxState to keep the falling-box count for the Lucky achievement.
    /// </summary>
    public enum BOXSTATE
    {
        OutOfArea,
        GoBackArea,
        TouchGround,
        Boom,
    }

    private int[] itemConPerFloor = new int[10];   //난이도에 따른 아이템 컨테이너 위치
    /// <summary>
    /// 아이템 종류 할당
    /// </summary>
    private void InitItem()
    {
        // The tutorial can only roll REMOVE. Other modes use weights 20/35/35/10 for
        // LIFESAVER/REMOVE/SWITCH/RULER, which add up to 100.
        switch (GD.containerMode)
        {
            case CONTAINERMODE.TUTORIAL:
                GD.gameValue.SetItem(new ItemPersent[1] {
                    new ItemPersent(ItemType.REMOVE, 1)
                });
                break;
            default:
                GD.gameValue.SetItem(new ItemPersent[4] {
                    new ItemPersent(ItemType.LIFESAVER, 20),
                    new ItemPersent(ItemType.REMOVE, 35),
                    new ItemPersent(ItemType.SWITCH, 35),
                    new ItemPersent(ItemType.RULER, 10)
                });
                break;
        }
    }
    #endregion Item in Zone

    private void InitModes()
    {
        // ContainerType Mode 초기화
        GameData.CopyData(ref remainingColorTypeCount, ref GD.gameValue.colorTypeCount);
        GameData.CopyData(ref remainingContainerTypeCount, ref GD.gameValue.containerTypeCount);
        GameData.CopyData(ref remainingItemTypeCount, ref GD.gameValue.itemTypeCount);
    }

    #region Day Night
    private void InitDayNight()
    {
        // Runs on every OnGameStart, revives included. Only HARD gets the night track.
        if (GD.difficult == DIFFICULT.HARD)
        {
            GD.audio.PlayBGM(AudioManager.BGM.Game_Night, true);
        }
        else // NORMAL / EASY
        {
            GD.audio.PlayBGM(AudioManager.BGM.Game_Day, true);
        }
    }
    #endregion Day Night


    #region Container
    private void InitContainerToZone()
    {
        ContainerCount = 0;  // 쌓인 컨테이너 개수 초기화
        // Shared play uses the HARD floor count. Colors above half the max floor start hidden.
        HideAboveFloor = SystemValues.MAX_CONTAINER_FLOOR[GD.isTogether ? (int)DIFFICULT.HARD : (int)GD.difficult] / 2;
        zone.CreateNewTower();

        // Counts each color in the newly built tower; these counts are what a clear is measured
        // against.
        for (int i = 0; i < zone.containers.Length; ++i)
        {
            ++remainingCount[(int)zone.containers[i].colorType];
        }
    }

    /// <summary>
    /// Reveals colors only on containers at or below the reveal floor, and only those hidden by the
    /// floor lock, so colors hidden by BLIND stay hidden. With HideAboveFloor 3.5 the floor is 3,
    /// so floors 1–3 are restored.
    /// </summary>
    private void RefreshContainerHidden()
    {
        var floor = Mathf.FloorToInt(HideAboveFloor);
        for (int i = 0; i < zone.containers.Length; ++i)
        {
            var container = zone.containers[i];
            if (container != null && floor >= container.m_nCurrentFloor && container.wasColorHiddenByFloorLock)
            {
                container.RestoreColorType(true);
            }
        }
    }
    #endregion Container


    private void CallExplode()
    {
        // Explodes at the tower's own position, so the whole tower is caught in the blast radius.
        Explode(zone.ContainerTower.gameObject);
    }

    #region 게임 상태
    private void ChangeState(GameState _STATE)
    {
        // STATE is assigned before the handler runs because OnGameEnd branches on STATE to tell a
        // clear from a game over.
        STATE = _STATE;

        switch (_STATE)
        {
            case GameState.STANDBY:
                OnChangeStateStandby();
                break;
            case GameState.GAMEPLAY:
                OnChangeStateGamePlay();
                break;
            case GameState.PAUSE:
                OnChangeStatePause();
                break;
            case GameState.GAMEOVER:
                OnChangeStateGameOver();
                break;
            case GameState.CLEAR:
                OnChangeStateGameClear();
                break;
        }
    }

    public void ChangeStateBefore()
    {
        // Undoes a pause: restores the time scale saved on entry, then returns to the state
        // OnStartPressed stored (GAMEPLAY or STANDBY).
        Time.timeScale = timeScaleBeforePause;
        ChangeState(STATEbeforePause);
    }

    private void OnChangeStateStandby()
    {
        // A running item is force-ended so RULER does not rebuild the tower, and time scale goes
        // back to 1 in case LIFESAVER slowed it.
        if (activeItem != ItemType.NONE)
        {
            EndItemEffect(true);
        }
        Time.timeScale = 1;
        uiManager.OnChangeStateStandby();
    }
    private void OnChangeStatePause()
    {
        GD.audio.PlaySE("bell_pause");

        timeScaleBeforePause = Time.timeScale; // 튜토리얼에서도 활용함
        Time.timeScale = 0;
        uiManager.OnChangeStatePause();
    }
    private void OnChangeStateGamePlay()
    {
        uiManager.OnChangeStateGamePlay();
    }
    private void OnChangeStateGameClear()
    {
        GD.audio.PlaySE("snd_GameClear");
        OnGameEnd();

        uiManager.OnChangeStateGameEnd(true);
    }
    private void OnChangeStateGameOver()
    {
        GD.audio.PlaySE("snd_GameClear");
        OnGameEnd();

        // A revive is offered only in solo play, with at least REVIVE_COUNT containers stacked and
        // revives left. The tower layout is saved first so ReviveTower can rebuild it.
        if (!GD.isTogether && ContainerCount >= SystemValues.REVIVE_COUNT && SystemValues.reviveCount < SystemValues.REVIVE_AGAIN)
        {
            zone.SaveContainerInfo();

            uiManager.OnCheckRevive();
        }
        else
        {
            // Setting the count to the cap makes sure no later game over in this session offers a
            // revive.
            SystemValues.reviveCount = SystemValues.REVIVE_AGAIN;
            uiManager.OnChangeStateGameEnd(false);
        }
    }
    public void OnDontShowAds()
    {
        uiManager.OnChangeStateGameEnd(false);
    }

    /// <summary>
    /// With an ad, the rewarded-ad helper reports success to OnRevive. Without one, the screen
    /// fades out, then fades back in and revives as a success.
    /// </summary>
    public void OnSelectRevive(bool isLookAds)
    {
        if (isLookAds)
        {
            UnityAdsHelper.Getinstance.ShowRewardedAd(OnRevive);
        }
        else
        {
            SceneMover.GetInstance.SwitchFade(false, () =>
            {
                SceneMover.GetInstance.SwitchFade(true);
                OnRevive(true);
            });
        }
    }

    private void OnRevive(bool isSuccess)
    {
        if (isSuccess)
        {
            // The callback runs after the tower is rebuilt. It counts the revive, restarts play
            // and restarts CheckBoxState, whose loop ended when the state became GAMEOVER.
            zone.ReviveTower(() =>
            {
                ++SystemValues.reviveCount;
                GD.audio.PlaySE("snd_BellTwice", transform.position, 1.0f);
                OnGameStart();
                StartCoroutine("CheckBoxState");
            });
        }
        else
        {
            OnDontShowAds();
        }
    }


    /// <summary>
    /// 게임 시작
    /// </summary>
    private void OnGameStart()
    {
        Debug.Log("[GC] OnGameStart");

        uiManager.OnGameStart();                    // UI들의 게임 시작시 정보 초기화 관련 처리
        messenger.SendToListeners(new StandardMessage(gameObject, "OnGameStart", null));  // 게임 시작에 연결된 리스너들 OnGameStart 호출

        SetNextContainer();             // 다음 잡을 컨테이너 랜덤 설정 & UI
        InitDayNight();
        // Reassigning the stored values resends them instead of zeroing them, so a revive keeps
        // the earned score and container count.
        Score = _score;
        ContainerCount = _ContainerCount;

        // Every start or revive begins with player one.
        currentPlayer = PlayerTurn.P1;

        ChangeState(GameState.GAMEPLAY);

        BackgroundManager.GetInstance.InitBackground(false);
        SystemValues.localMulti.ClearCount();

        if (SystemValues.reviveCount > 0)
        {
            // After a revive, the score message and the stored item's icon are sent again through
            // their setters.
            Score = _score;
            currentItem = currentItem;
        }
    }

    #region GameClear
    /// <summary>
    /// 게임 종료
    /// </summary>
    private void OnGameEnd()
    {
        Debug.Log("[GC] OnGameEnd");
        // 초기화
        EndItemEffect(true);
        Score = _score;

        GD.audio.SetPtich(1.0f);

        if (STATE == GameState.CLEAR)
        {
            Explode(zone.ContainerTower.gameObject);
            GD.factory.PlayGameEffect((int)EffectIndex.CLEAR, zone.ContainerTower.transform);

            // NoItem progress needs a clear on NORMAL difficulty in EXPLOSIVE mode with no item
            // fired this round.
            if (!isUseItem)
            {
                if (GD.difficult.Equals(DIFFICULT.NORMAL))
                {
                    if (GD.containerMode.Equals(CONTAINERMODE.EXPLOSIVE))
                    {
                        GD.achievement.RecordProgress(UserData.PROGRESS.NoItem);
                    }
                }
            }
        }
        else if (STATE == GameState.GAMEOVER)
        {
            GD.achievement.RecordProgress(UserData.PROGRESS.GameOver);
        }

        isUseItem = false;
    }
    #endregion GameClear

    #endregion


    #region 컨트롤러 입력

    public void OnAPressed()
    {

    }

    /// <summary>
    /// Items fire only during GAMEPLAY; BeginItemEffect itself ignores an empty slot.
    /// </summary>
    public void OnBPressed()
    {
        if (STATE == GameState.GAMEPLAY)
        {
            // 아이템 효과 발동
            BeginItemEffect();

        }
        else if (STATE == GameState.STANDBY && GD.isTogether)
        {

        }
    }

    public void OnXPressed()
    {

    }

    public void OnYPressed()
    {

    }

    public void OnStartPressed()
    {
        // Toggles pause. The state from before the pause is kept so resuming returns to it.
        if (STATE == GameState.GAMEPLAY || STATE == GameState.STANDBY)
        {
            STATEbeforePause = STATE;
            ChangeState(GameState.PAUSE);
            return;
        }
        else if (STATE == GameState.PAUSE)
        {
            ChangeStateBefore();
            return;
        }
    }

    public void OnBackButton()
    {
        // Before game over, back either resumes through the UI or pauses. After game over it quits
        // only once isEndAllGames is set.
        if (!isGameOver)
        {
            if (STATE == GameState.PAUSE)
            {
                GameUIManager.GetInstance.OnButtonResume();
            }
            else
            {
                OnStartPressed();
            }
        }
        else if (isEndAllGames)
        {
            GameUIManager.GetInstance.OnButtonQuit();
        }
    }
    #endregion


    #region 아이템
    private void BeginItemEffect()
    {
        // No item to use, or the round has ended.
        if (currentItem == ItemType.NONE || STATE == GameState.GAMEOVER || STATE == GameState.CLEAR)
        {
            return;
        }

        isUseItem = true;

        GD.audio.PlaySE("snd_UseItem", Camera.main.transform.position);

        // A new item replaces a running one. The old one ends forcibly, so a running RULER is
        // dropped without rebuilding the tower.
        if (activeItem != ItemType.NONE)
        {
            print("[GC] ActiveItem is there!!! - Reset");
            EndItemEffect(isEndForce: true);
        }

        menuGame.BadItemAlarm(currentPlayer, false);

        float effectTime = 0.0f;

        switch (currentItem)
        {
            // SWITCH redraws the target color and forces a different one when another color
            // remains; the tutorial fixes it to Red.
            case ItemType.SWITCH:
                if (!GD.isTutorial)
                {
                    SetNextContainer(true);
                }
                else
                {
                    SetNextContainer(ColorType.Red);
                }
                break;
            case ItemType.RULER:
                // RULER runs 3 seconds with ticking and lowered pitch. When it runs out on its
                // own, EndItemEffect saves and rebuilds the tower.
                effectTime = 3.0f;
                EtcUIManager.GetInstance.SwitchVignette(true);
                GD.audio.PlaySE("snd_ticking");
                GD.audio.SetPtich(0.8f);
                break;
            case ItemType.REMOVE:
                if (GD.isTutorial)
                {
                    // In the tutorial, REMOVE effectively lasts until something else ends it.
                    effectTime = 999.0f;
                }
                else
                {
                    effectTime = 10.0f;
                }
                EtcUIManager.GetInstance.SwitchVignette(true);
                break;
            case ItemType.LIFESAVER:
                effectTime = 1.0f;
                EtcUIManager.GetInstance.SwitchVignette(true);
                GD.audio.SetPtich(1.2f);
                // Slow motion: the physics step is scaled with the time scale (0.02 × 0.25 =
                // 0.005) so physics stays smooth. Invoke uses scaled time, so the 1 second effect
                // lasts about 4 real seconds.
                Time.timeScale = 0.25f;
                Time.fixedDeltaTime = 0.005f;
                break;
            case ItemType.FREEZE:
                // FREEZE and SWITCH keep effectTime at 0, so they never become activeItem and
                // start no timer.
                foreach (var container in zone.containers)
                {
                    if (container != null)
                    {
                        container.SendMessage("SetContainerTransparency", 0.5f, SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;
            case ItemType.BLIND:
                EtcUIManager.GetInstance.SwitchVignette(true);
                effectTime = 7.0f;
                foreach (var container in zone.containers)
                {
                    if (container != null)
                    {
                        // BLIND hides every container's color for 7 seconds; EndItemEffect
                        // restores them.
                        container.SendMessage("HideColorType", false, SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;
            case ItemType.BALL:
                break;
        }

        // Only timed items become activeItem.
        if (effectTime != 0.0f)
        {
            activeItem = currentItem;
            // Cancels a pending end from an earlier item so it cannot cut the new effect short.
            CancelInvoke("EndItemEffect");
            Invoke("EndItemEffect", effectTime);

            // The order matters: totalItemTime is set before remainingItemTime, so the first
            // message divides by this item's total.
            totalItemTime = effectTime;
            remainingItemTime = effectTime;
        }

        menuGame.UseItemEffect(50);

        // Firing uses up the current player's stored item.
        ResetCurrentItem();
    }

    /// <summary>
    /// The parameterless overload is the one the named Invoke reaches, so a timed expiry runs with
    /// isEndForce false.
    /// </summary>
    private void EndItemEffect()
    {
        EndItemEffect(false);
    }

    /// <summary>
    /// Clears the timer and vignette for any item, then undoes the active item's own changes.
    /// isEndForce only changes RULER, which skips the tower rebuild when forced.
    /// </summary>
    private void EndItemEffect(bool isEndForce = false)
    {
        remainingItemTime = 0.0f;
        EtcUIManager.GetInstance.SwitchVignette(false);

        switch (activeItem)
        {
            case ItemType.BLIND:
                foreach (var container in zone.containers)
                {
                    if (container != null)
                    {
                        container.SendMessage("RestoreColorType", false, SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;
            case ItemType.LIFESAVER:
                GD.audio.SetPtich(1.0f);
                Time.timeScale = 1.0f;
                Time.fixedDeltaTime = 0.02f;
                // Sends the target color to the UI again once slow motion ends.
                menuGame.SetNextTargetColor(nextColor);
                break;
            case ItemType.RULER:
                if (!isEndForce)
                {
                    GD.audio.SetPtich(1.0f);
                    zone.SaveContainerInfo();
                    zone.ReviveTower(() =>
                    {
                    });
                    SceneMover.GetInstance.SwitchFade(true);
                }
                break;
        }
        activeItem = ItemType.NONE;
    }

    /// <summary>
    /// 난이도와 모드에 맞게 아이템 종류 할당
    /// </summary>
    private void GetItem(ContainerItemType _type)
    {
        currentItem = GD.gameValue.GetRandomItem();
    }

    private void ResetCurrentItem()
    {
        print("[GC] ResetCurrentItem");
        // The NONE value is then announced on the current player's own channel, GetItemP1 or
        // GetItemP2.
        currentItem = ItemType.NONE;

        if (currentPlayer == PlayerTurn.P1)
        {
            messenger.SendToListeners(new StandardMessage(gameObject, "GetItemP1", currentItem.ToString()));
        }
        else
        {
            messenger.SendToListeners(new StandardMessage(gameObject, "GetItemP2", currentItem.ToString()));
        }
    }
    #endregion 아이템


    #region 물리효과
    private void Explode(GameObject _cb)
    {
        Explode(_cb, _cb.transform.position);
    }

    /// <summary>
    /// Tells the target it exploded, then pushes every rigidbody within 250 units, except the fixed
    /// ground, water and ignore-raycast layers. Anything moving on a spline path is stopped first.
    /// </summary>
    private void Explode(GameObject _cb, Vector3 _pos)
    {
        _cb.SendMessage("Exploded", SendMessageOptions.DontRequireReceiver);    // 물리 비활성 등

        Vector3 pos = _pos; // 폭발 지점, 옵셋 체크되지 않음
        float radius = 250; // 폭발 효과 반경 (컨테이너 높이와 같게)

        GD.factory.PlayGameEffect((int)EffectIndex.EXPLOSION, pos, Quaternion.identity);

        Collider[] colliders = Physics.OverlapSphere(pos, radius);
        foreach (Collider hit in colliders)
        {
            splineMove explodeRoute = hit.gameObject.GetComponent<splineMove>();

            // 바다, 지형지물
            if (hit.gameObject.layer == LayerMask.NameToLayer("GroundFixed") ||
                hit.gameObject.layer == LayerMask.NameToLayer("Water") ||
                hit.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
            {
                continue;
            }

            // 루트 무브먼트 정지
            if (explodeRoute != null)
            {
                explodeRoute.Stop();
                hit.gameObject.SendMessage("DisableGOs", SendMessageOptions.DontRequireReceiver);
            }

            // 거리에 비례하여 Explosion 세기 다르게 적용
            float distance = Vector3.Distance(pos, hit.gameObject.transform.position);
            // Falls off linearly with distance: 300000 at the center, 150000 at 125 units, 0 at
            // the 250 unit edge. Containers get five times this.
            float power = 300000 * (radius - distance) / radius;

            Rigidbody rigid = hit.GetComponent<Rigidbody>();
            if (rigid != null)
            {
                rigid.isKinematic = false;              // 다이나믹하게 설정
                if (hit.CompareTag("Container"))
                {
                    rigid.AddExplosionForce(power * 5.0f, pos, radius, 3.0F);
                }
                else
                {
                    rigid.AddExplosionForce(power, pos, radius, 3.0F);

                    // The object's name marks it as counted, so each non-container body adds to
                    // CountHarbor at most once.
                    if (!rigid.name.Equals("checked"))
                    {
                        rigid.name = "checked";
                        GD.achievement.RecordProgress(UserData.PROGRESS.CountHarbor);
                    }
                }
            }

            hit.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
        }

        // Uses iTween's hash form, with the direction string as the key for the amount, so the
        // default "y" shakes vertically by 0.05 for 3 seconds.
        ShakeCamera("y", 0.05f, 3);   // 카메라 shake 효과
        GD.audio.PlaySE("Explosion_000", pos);
    }

    private void ShakeCamera(string _direction = "y", float _amount = 0.05f, float _time = 3.0f)  // 카메라 shake 효과
    {

        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash
        (
            _direction, _amount,
            "time", _time
        ));
    }
    #endregion

    #region 랜덤 리턴 및 다음 차례 설정
    /// <summary>
    /// currentTurn starts at 1 and shifts the multipliers on turns 4, 7, 10 and so on. After the
    /// first shift floor 1 earns 0.9, and the last two floors both earn 0.
    /// </summary>
    private void SkipTurn()
    {
        ++currentTurn;
        if ((currentTurn - 4) % 3 == 0)
        {
            --m_iRiskBonusFloor;
            scoreMultiByFloor.Add(0.0f);
            scoreMultiByFloor.RemoveAt(0);

            string text = string.Empty;
            for (int i = scoreMultiByFloor.Count - 1; i >= 0; --i)
            {
                text += ("x" + scoreMultiByFloor[i].ToString() + "\n");
            }
        }
    }

    /// <summary>
    /// Only shared play switches players. The next player's stored item is loaded back through
    /// currentItem so its icon shows.
    /// </summary>
    private void NextPlayerTurn()
    {
        if (GD.isTogether)
        {
            currentPlayer = (PlayerTurn)((int)currentPlayer + 1);
            if (currentPlayer >= PlayerTurn.Type_Max)
            {
                currentPlayer = PlayerTurn.P1;
            }
            isTouchedContainer = false;

            currentItem = currentPlayer == PlayerTurn.P1 ? currentItemP1 : currentItemP2;

            menuGame.SwitchPlayerTurn(currentPlayer);
        }
    }

    /// <summary>
    /// 다음 Player Enum을 가져옵니다.
    /// </summary>
    private PlayerTurn GetNextPlayer()
    {
        PlayerTurn _playerTurn = (PlayerTurn)((int)currentPlayer + 1);
        if (_playerTurn >= PlayerTurn.Type_Max)
        {
            _playerTurn = PlayerTurn.P1;
        }

        return _playerTurn;
    }

    private int ShowScorePopup(Vector3 _showPos, float _score)
    {
        int risk = 0;
        var instance = Instantiate(GD.factory.UIEffects[0], _showPos, Quaternion.identity);
        instance.transform.LookAt(Camera.main.transform);
        instance.GetComponent<RectTransform>().position = _showPos + new Vector3(0, SystemValues.offsetContainerPopup, 0);
        instance.SendMessage("SetScorePopup", _score);

        // The return value is the risk tier: 0 up to 1030 points, 1 above 1030 up to 1070, 2 above
        // 1070, with louder sounds for higher tiers.
        if (1030 < _score && _score <= 1070)
        {
            GD.audio.PlaySE("snd_wow2", transform.position, 1.2f);
            risk = 1;
        }
        else if (1070 < _score)
        {
            GD.audio.PlaySE("snd_wow3", transform.position, 1.4f);
            risk = 2;
        }

        return risk;
    }
    #endregion


    #region 랜덤 리턴
    /// <summary>
    /// 난이도에 따른 컨테이너 색상들이 나올 확률 Random -> 월드에 존재하는 색상이 나온다
    /// </summary>
    public ColorType GetRandomColor()
    {// 존재하지 않는 Color 경우 다른 칼라를 Return
        ColorType selected = ColorType.Red;
        int totalProb = 0;

        for (int i = 0; i < GD.gameValue.ColorTypeRate.Length; i++)
        {
            totalProb += GD.gameValue.ColorTypeRate[i];
        }

        int emergency = 1000;
        // Gives up after 999 tries and returns the last pick even if its budget is spent, logging
        // the counts.
        while (--emergency > 0)
        {
            // ran lies in [0, totalProb); a Random.value of exactly 1 counts as the last value.
            int ran = Mathf.Min((int)(UnityEngine.Random.value * totalProb), totalProb - 1);
            int cmpMin = 0;
            int cmpMax = GD.gameValue.ColorTypeRate[0];
            for (int i = 0; i < GD.gameValue.ColorTypeRate.Length; i++)
            {
                if (cmpMin <= ran && ran < cmpMax)
                {
                    selected = (ColorType)i;
                    break;
                }
                cmpMin += GD.gameValue.ColorTypeRate[i];
                // Reads ColorTypeRate[i + 1] before the next check; since ran is below totalProb,
                // the last bucket matches before this would read past the end.
                cmpMax += GD.gameValue.ColorTypeRate[i + 1];
            }

            if (remainingColorTypeCount[(int)selected] > 0)
            {
                --remainingColorTypeCount[(int)selected];
                break;
            }
        }

        if (emergency <= 0)
        {
            Debug.Log("COLOR : " + remainingColorTypeCount.String());
        }

        return selected;
    }
    /// <summary>
    /// 난이도에 따른 컨테이너이 나올 확률
    /// </summary>
    public ContainerType GetRandomContainer()
    {
        ContainerType selected = ContainerType.Normal;

        int emergency = 1000;

        while (--emergency > 0)
        {
            // The rates are cumulative thresholds. With a gas rate of 0.1 and a rubber rate of
            // 0.3, about 10% of draws are gas tanks, 20% rubber and 70% normal, before the budget
            // check.
            float randRate = UnityEngine.Random.value;

            // Rate 계산 방식
            if (randRate < GD.gameValue.m_fGasTankRate)	// GasTankRate
            {
                selected = ContainerType.GasTank;
            }
            else if (randRate < GD.gameValue.m_fRubberRate) // Rubber
            {
                selected = ContainerType.Rubber;
            }
            else // Container
            {
                selected = ContainerType.Normal;
            }

            if (remainingContainerTypeCount[(int)selected] > 0)
            {
                --remainingContainerTypeCount[(int)selected];
                break;
            }
        }

        if (emergency <= 0)
        {
            Debug.Log("CONTAINER : " + remainingContainerTypeCount.String());
        }

        return selected;
    }

    /// <summary>
    /// 난이도, 보드 위치, 컨테이너 위치에 따른 아이템이 나올 확률
    /// </summary>	
    public ContainerItemType GetRandomItem()
    {
        ContainerItemType selected = ContainerItemType.None;

        int emergency = 1000;

        while (--emergency > 0)
        {
            // Before the budget check about 10% of draws are Good, 10% Bad and 80% None; once
            // None's budget is spent, only Good or Bad can end the loop.
            float randRate = UnityEngine.Random.value;

            // Rate 계산 방식
            if (randRate < 0.1f)
            {
                selected = ContainerItemType.Good;
            }
            else if (randRate < 0.2f)
            {
                selected = ContainerItemType.Bad;
            }
            else
            {
                selected = ContainerItemType.None;
            }

            if (remainingItemTypeCount[(int)selected] > 0)
            {
                --remainingItemTypeCount[(int)selected];
                break;
            }
        }

        if (emergency <= 0)
        {
            Debug.Log("ITEM : " + remainingItemTypeCount.String());
        }

        return selected;
    }
    #endregion


    #region 컨테이너 및 컨테이너 포지션 관리
    /// <summary>
    /// 블럭의 존재 여부에 따라 새로운 컨테이너를 굴림
    /// </summary>
    public void SetNextContainer(bool _forceDiffColor = false)
    {
        // No new target once the round is lost.
        if (STATE == GameState.GAMEOVER)
            return;

        // Splits [0,1) into equal slices, one per color; with 5 colors each slice is 0.2, so a
        // roll of 0.47 lands in slice 2.
        float deltaColor = 1.0f / GD.gameValue.m_nColorCount;  // 5가지 색상을 1로 환산

        int emergency = 0;
        for (int j = 0; j < 1000; ++j)
        {
            float rand = UnityEngine.Random.value;
            ColorType before = nextColor;
            bool available = false;

            for (int i = 0; i < GD.gameValue.m_nColorCount; ++i)
            {
                if (rand < deltaColor * (i + 1))
                {
                    ColorType cnvToColor = (ColorType)i;
                    // The rolled color is used only if some remain by count and the zone still
                    // holds one. Otherwise the roll is retried, up to 1000 times, and nextColor
                    // keeps its old value.
                    if (remainingCount[i] > 0 && zone.IsExistColor(cnvToColor))
                    {
                        nextColor = cnvToColor;
                        // The tutorial always shows Green on the UI, whatever nextColor is.
                        menuGame.SetNextTargetColor(GD.isTutorial ? ColorType.Green : nextColor);
                        available = true;
                    }

                    break;
                }
            }

            if (available)
            {
                // When a different color is forced, repeating the old color is accepted only if at
                // most one color still has containers left.
                if (_forceDiffColor && before == nextColor)
                {
                    int colorcount = 0;
                    for (int i = 0; i < remainingCount.Length; ++i)
                    {
                        colorcount += remainingCount[i] > 0 ? 1 : 0;
                    }

                    if (colorcount <= 1)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            ++emergency;
        }
    }

    /// <summary>
    /// Sets the target without updating the UI.
    /// </summary>
    public void SetNextContainer(ColorType color)
    {
        nextColor = color;
    }

    #endregion


    /// <summary>
    /// 컨테이너가 지형에 닿았을때 판단 함수
    /// </summary>
    /// <param name="cb"></param>
    /// <returns></returns>
    public bool OnContainerHitGround(ContainerBox cb, out int risk, bool isRemoveItem = false)
    {
        risk = 0;
        // After the round ends, landings no longer score, but a gas tank that has not yet exploded
        // still does.
        if (STATE == GameState.GAMEOVER || STATE == GameState.CLEAR)
        {
            if (cb.containerType == ContainerType.GasTank && !cb.hasExploded)
            {
                Explode(cb.gameObject);
            }
            return false;
        }

        if (GD.isTutorial)
        {
            eventReceiver.DropBox();
        }

        bool result = false;
        // A landing counts if it matches the target color, LIFESAVER is active, or the container
        // is being removed by an item.
        if (cb.colorType.Equals(nextColor) || activeItem.Equals(ItemType.LIFESAVER) || isRemoveItem)
        {
            ++ContainerCount;
            result = true;

            --remainingCount[(int)cb.colorType];
            OnChangeBoxState(BOXSTATE.TouchGround);

            SystemValues.localMulti.countP1 += currentPlayer == PlayerTurn.P1 ? 1 : 0;
            SystemValues.localMulti.countP2 += currentPlayer == PlayerTurn.P2 ? 1 : 0;
            CoinOfDrop += SystemValues.coinToContainer[(int)cb.containerType];

            switch (cb.containerType)
            {
                case ContainerType.Normal:
                    GD.achievement.RecordProgress(UserData.PROGRESS.CountNor);
                    break;
                case ContainerType.GasTank:
                    GD.achievement.RecordProgress(UserData.PROGRESS.CountExp);
                    break;
                case ContainerType.Rubber:
                    GD.achievement.RecordProgress(UserData.PROGRESS.CountRub);
                    break;
            }

            if (!cb.isTouchedHand)
            {
                GD.achievement.RecordProgress(UserData.PROGRESS.Mediator);
            }

            if (activeItem.Equals(ItemType.LIFESAVER))
            {
                GD.achievement.RecordProgress(UserData.PROGRESS.LifeSave);
            }

            // 컨테이너 점수 계산
            if (!GD.isTogether)
            {
                // Floors start at 1, so m_nCurrentFloor − 1 indexes the ten multipliers. On floor
                // 3 before any shift this is round(0.8 × MAX_RISKBONUS).
                int currentFloorScore = Mathf.RoundToInt(scoreMultiByFloor[cb.m_nCurrentFloor - 1] * SystemValues.MAX_RISKBONUS);	// 해당 층수의 결과 형태로 scoreMultiByFloor를 이용하여 값 구함
                int makeUpScore = SystemValues.SCORE_PER_CONTAINER + currentFloorScore;	// 위험보상애 해당 수식을 통한 보상을 적용
                Score_Container += SystemValues.SCORE_PER_CONTAINER;
                Score_RiskBonus += currentFloorScore;
                Score += makeUpScore;
                risk = ShowScorePopup(cb.transform.position, makeUpScore);	// 스코어 생성
            }

            // Clears once no container of any color remains in the tower; otherwise play moves on.
            if (remainingContainerCount <= 0)
            {
                print("[GC] Level Cleared!!!");
                ChangeState(GameState.CLEAR);
            }
            else
            {
                SkipTurn();
                SetNextContainer();

                if (cb.itemType != ContainerItemType.None)
                {
                    if (GD.isTogether)
                    {
                        GetItemProcess(cb.transform.position, cb.itemType);
                    }
                    else
                    {
                        // Solo play shows a delayed item box; shared play grants the item at once.
                        StartCoroutine(GetItemSequence(cb.transform.position, cb.itemType));
                    }
                }

                HideAboveFloor += 0.5f;
                RefreshContainerHidden();

                // 멀티 예외 처리
                if (GD.isTogether)
                {
                    // In shared play the turn passes after maxDropCount accepted landings.
                    if (++dropCount >= SystemValues.maxDropCount)
                    {
                        dropCount = 0;
                        NextPlayerTurn();
                    }
                }
            }
        }
        else if (STATE != GameState.GAMEOVER)
        {
            // A landing that does not count and comes before game over explodes the container and
            // ends the round.
            Debug.Log(cb.name);

            OnChangeBoxState(BOXSTATE.Boom);

            Explode(cb.gameObject);
            ChangeState(GameState.GAMEOVER);
        }

        return result;
    }

    /// <summary>
    /// 가스통 개체 파괴 처리용
    /// </summary>
    public void OnGasTankTouched(ContainerBox cb)
    {
        if (STATE == GameState.GAMEOVER)
        {
            return;
        }

        if (STATE != GameState.GAMEOVER)
        {
            Explode(cb.gameObject);
            ChangeState(GameState.GAMEOVER);
        }
    }

    public void OnContainerTouched(int boxNum)
    {
        // isTouchedContainer stays set until NextPlayerTurn clears it.
        zone.TouchedBox(boxNum);

        isTouchedContainer = true;
    }

    public bool ReportScore()
    {
        // The float score is truncated to an int for reporting.
        return GD.ReportScore((int)Score, ContainerCount);
    }

    public void ForceGameClear()
    {
        // Works only in the tutorial.
        if (!GD.isTutorial)
        {
            return;
        }
        ChangeState(GameState.CLEAR);
    }

    public void ForceGameEnd()
    {
        // Ends any item forcibly, so RULER does not rebuild the tower.
        EndItemEffect(true);
    }

    #region Cheat Key
    /// <summary>
    /// Keyboard shortcuts for forcing game over or clear, granting items, redrawing the target
    /// color and rotating this object by 90 degrees.
    /// </summary>
    private void CheatKey()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            ChangeState(GameState.GAMEOVER);
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            ChangeState(GameState.CLEAR);
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            GetItem(ContainerItemType.Good);
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            GetItem(ContainerItemType.Bad);
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            SetNextContainer(true);
        }

        // Map Rotate
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            transform.Rotate(Vector3.up * 90);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            transform.Rotate(Vector3.up * -90);
        }
    }
    #endregion Cheat Key

    void GetItemProcess(Vector3 _hitPos, ContainerItemType _type)
    {
        // Always uses prefab slot 0 and grants the item at once, with no delay.
        GameObject Box = Instantiate(GD.factory.InGameObjects[0], _hitPos, Quaternion.identity);

        // 해당 위치에 존재하는 사각형을 열어 Item을 보여준뒤 컨테이너에게 전달
        if (Box != null)
        {
            Box.SendMessage("OpenItemBox");
            GD.factory.PlayGameEffect((int)EffectIndex.ITEM_GET, Box.transform.position, Quaternion.identity, iTween.Hash
            (
                "position", myTransform.position,
                "time", 1.0f
            ));
            GetItem(_type);
        }
    }

    IEnumerator GetItemSequence(Vector3 _hitPos, ContainerItemType _type)
    {
        // 아이템 종류에 맞는 Prefab Load
        int index = 0;
        // Good uses prefab 0 and Bad uses prefab 1. Any other kind falls back to 0.
        switch (_type)
        {
            case ContainerItemType.Good:
                {
                    index = 0;
                    break;
                }

            case ContainerItemType.Bad:
                {
                    index = 1;
                    break;
                }
        }

        GameObject ItemBox = Instantiate(GD.factory.InGameObjects[index], _hitPos, Quaternion.identity);
        // Waits one second of scaled time. If the box was destroyed in the meantime, Unity's null
        // check skips opening it and granting the item.
        yield return new WaitForSeconds(1.0f);

        // 해당 위치에 존재하는 사각형을 열어 Item을 보여준뒤 컨테이너에게 전달
        if (ItemBox != null)
        {
            ItemBox.SendMessage("OpenItemBox");
            GD.factory.PlayGameEffect((int)EffectIndex.ITEM_GET, ItemBox.transform.position, Quaternion.identity, iTween.Hash
            (
                "position", myTransform.position,
                "time", 1.0f
            ));
            GetItem(_type);
        }
    }

    IEnumerator GetCoinSequence(Vector3 _hitPos)
    {
        // Spawns prefab slot 1 and after one second sends the pickup effect toward a fixed world
        // point.
        GameObject Coin = Instantiate(GD.factory.InGameObjects[1], _hitPos, Quaternion.identity);
        yield return new WaitForSeconds(1.0f);

        // ItemBox 좌표와 겹치는 이슈가 있음
        GD.factory.PlayGameEffect((int)EffectIndex.ITEM_GET, Coin.transform.position, Quaternion.identity, iTween.Hash
        (
            "position", new Vector3(-25.45f, 134.24f, -275),
            "time", 1.0f
        ));
        yield return null;
    }

    #region Luqky?
    public void OnChangeBoxState(BOXSTATE state)
    {
        // Counter changes are ignored after game over.
        if (isGameOver)
        {
            return;
        }

        switch (state)
        {
            // A landing lowers the falling count and adds to luckyCount, which CheckBoxState
            // records when the window closes.
            case BOXSTATE.TouchGround:
                --fallingbox;
                ++luckyCount;
                break;
            case BOXSTATE.OutOfArea:
                ++fallingbox;
                break;
            case BOXSTATE.GoBackArea:
                --fallingbox;
                break;
            case BOXSTATE.Boom:
                --fallingbox;
                break;
        }
    }
    #endregion Luqky?
}
