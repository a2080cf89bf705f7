/*
 * Central game state reached through a singleton: it locates the scene managers, loads fonts,
 * materials, item sprites and XML text once, and tracks the selected difficulty and container
 * mode. Selecting a mode rebuilds the nested GameValue, which sets color, container and item
 * counts and spawn rates and rescales the shared coin-to-score table in SystemValues. Scores, drop
 * counts, unlock flags, coins and options are read and written through SaveDataManager, most of
 * them keyed by the current mode. InitGameData must run before the members that use the references
 * and tables it fills.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Quadavik.XmlData;
using Quadavik.SaveSystem;
using GoogleARCore;

public enum ARSTATE
{
    Searching,
    Starting,
    Playing,
    MAIN,
    GAME
}

public class GameData
{
    [HideInInspector]
    public GameObject arCam = null;
    [HideInInspector]
    public Anchor anchor = null;
    [HideInInspector]
    public Trackable trackable = null;
    public GameDataWorker gdWorker = null;
    public ObjectFactory factory = null;
    public AchievementAR achievement = null;
    public MessageManager messenger = null;
    public AudioManager audio = null;

    public RegionText regionText = null;
    public Font[] font;

    public bool isShowingResultMenu { get; set; }
    /// <summary>
    /// Read by MaxContainerCount and by GameValue.Set.
    /// </summary>
    public bool isTogether = false;
    public bool isInit = false;
    /// <summary>
    /// Per-mode values indexed by ModeIndex, filled by SetUnlockCount and read through
    /// GetUnlockCount.
    /// </summary>
    int[] unlockCount;

    /// <summary>
    /// A struct held by value: the setters below change this field in place, and GameValue.Set
    /// receives a copy of it.
    /// </summary>
    KindOfGame currentGameMode;
    GameValue _gameValue;

    SaveDataManager save;
    XmlDocument xmlDoc = null;
    GameObject worker;

    /// <summary>
    /// Row 0 holds the plain and row 1 the dark variant; columns follow ColorType values.
    /// </summary>
    Material[,] matToButtons;
    /// <summary>
    /// Rows follow the containerDarkKind suffixes in SetMaterial, which match the select values in
    /// GetMaterialToContainer.
    /// </summary>
    Material[,] matToContainers;
    Material[,] matToGreyColor;
    Material[] matToItemText;
    Dictionary<string, Sprite> sprite_Item;
    private ARSTATE arState;

    /// <summary>
    /// The private constructor leaves Singleton&lt;GameData&gt; as the only source of instances, so
    /// every caller shares one state object.
    /// </summary>
    private GameData()
    {
    }

    #region Obtain

    public static GameData GetInstance
    {
        get
        {
            return Singleton<GameData>.GetInstance;
        }
    }
    public bool isTutorial
    {
        get
        {
            return difficult == DIFFICULT.TUTORIAL;
        }
    }
    public bool isRayLocked { get; set; }
    /// <summary>
    /// Holds no state of its own; both sides go through the EtcUIManager singleton.
    /// </summary>
    public bool isUILocked
    {
        get { return EtcUIManager.GetInstance.IsBlock; }
        set { EtcUIManager.GetInstance.SwitchBlock(value); }
    }

    public DIFFICULT difficult { get { return currentGameMode.difficult; } }
    public CONTAINERMODE containerMode { get { return currentGameMode.containerMode; } }
    public GameValue gameValue { get { return _gameValue; } }
    #endregion
    #region SetData

    public ARSTATE ArState
    {
        get
        {
            return arState;
        }

        set
        {
            arState = value;
        }
    }

    /// <summary>
    /// A tutorial difficulty or container mode gives 0 without reading the save; other modes read
    /// the value stored under the current mode, so changing mode changes the result.
    /// </summary>
    public int bestScore
    {
        get
        {
            int _bestScore = 0;
            if (currentGameMode.difficult != DIFFICULT.TUTORIAL &&
                currentGameMode.containerMode != CONTAINERMODE.TUTORIAL)
                _bestScore = save.GetDataToValue<int>(UserData.DATATYPE.BestScore, currentGameMode);

            return _bestScore;
        }
        // Only ReportScore writes it, and the write goes under the current mode.
        private set
        {
            Debug.Log("NEW SCORE : " + value);
            save.SetData(UserData.DATATYPE.BestScore, currentGameMode, value);
        }
    }

    public int dropCount
    {
        get
        {
            int _dropCount = 0;
           if (currentGameMode.difficult != DIFFICULT.TUTORIAL &&
                currentGameMode.containerMode != CONTAINERMODE.TUTORIAL)
            _dropCount = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, currentGameMode);

            return _dropCount;
        }
        private set
        {
            save.SetData(UserData.DATATYPE.DropCount, currentGameMode, value);
        }
    }

    /// <summary>
    /// A stored value of 0 or less reads as unlocked; setting true stores 0 and false stores 1.
    /// </summary>
    public bool unlockFlag
    {
        get
        {
            return save.GetDataToValue<int>(UserData.DATATYPE.Unlock, currentGameMode) <= 0;
        }
        set
        {
            save.SetData(UserData.DATATYPE.Unlock, currentGameMode, value ? 0 : 1);
        }
    }

    /// <summary>
    /// 높음0, 낮음1
    /// </summary>
    public int graphic
    {
        // Goes through SaveDataManager.GetInstance rather than the save field, so it can be read
        // before InitGameData assigns save.
        get
        {
            return SaveDataManager.GetInstance.GetUserData<int>(UserData.DATATYPE.Option, UserData.OPTION.Graphic);
        }
        // Saves the level and applies it to QualitySettings at once.
        private set
        {
            SaveDataManager.GetInstance.SetUserData(value, UserData.DATATYPE.Option, UserData.OPTION.Graphic);
            QualitySettings.SetQualityLevel(value);
        }
    }
    #endregion
    #region IAP-PLAYERDATA
    public int userCoin
    {
        get
        {
            return save.GetUserCoin();
        }
        // Saves first, then broadcasts a "UserCoin" message carrying the new amount as text;
        // messenger must already have been found by InitGameData.
        set
        {
            save.SetUserCoin(value);
            messenger.SendToListeners(new StandardMessage(null, "UserCoin", value.ToString()));
        }
    }
    public int MaxContainerCount
    {
        get
        {
            // Together play always uses the HARD row instead of the current difficulty.
            return SystemValues.MAX_CONTAINER_FLOOR[isTogether ? (int)DIFFICULT.HARD : (int)difficult]
                 * SystemValues.MAX_CONTAINER_LINE;
        }
    }
    public bool isRemoveAds
    {
        get
        {
            // True when the stored value is 0.
            return save.GetUserData<int>(UserData.DATATYPE.ETC, UserData.ETC.RemoveAds) == 0;
        }
    }
    public int IapContainerIndex
    {
        get
        {
            return save.GetUserData<int>(UserData.DATATYPE.ETC, UserData.ETC.ContainerIndex);
        }
        set
        {
            save.SetUserData(value, UserData.DATATYPE.ETC, UserData.ETC.ContainerIndex);
        }
    }
    public IAPCONTAINER IapContainer { get { return (IAPCONTAINER)IapContainerIndex; } }

    #endregion
    
    #region Managing

    /// <summary>
    /// Order matters: managers are found before they are used, save data is initialised before
    /// anything reads it, and _gameValue exists before SetGameMode writes to it.
    /// </summary>
    public void InitGameData()
    {

        Debug.Log(string.Format("[GameData] InitGameData : {0}", UnityEngine.XR.XRSettings.loadedDeviceName));
        Application.targetFrameRate = 60;
        messenger = Object.FindObjectOfType<MessageManager>();
        factory = Object.FindObjectOfType<ObjectFactory>();
        audio = Object.FindObjectOfType<AudioManager>();
        gdWorker = Object.FindObjectOfType<GameDataWorker>();
        achievement = Object.FindObjectOfType<AchievementAR>();
        save = SaveDataManager.GetInstance;

        // Both parts of the mode stay NONE until the SetGameMode and SetContainerMode calls below.
        currentGameMode.Clear();
        _gameValue = new GameValue();

        save.InitSaveData();
        audio.InitAudioManager();

        font = new Font[2];
        font[0]= Resources.Load("Fonts/AachenFont", typeof(Font)) as Font;
        font[1] = Resources.Load("Fonts/BusanFont", typeof(Font)) as Font;

        worker = gdWorker.gameObject;
        SetUnlockCount();
        SetMaterial();
        SetItemSprite();
        SetXmlData();
        // This first call runs GameValue.Set while the container mode is still NONE; the next call
        // recomputes everything with BASIC.
        SetGameMode(DIFFICULT.EASY);
        SetContainerMode(CONTAINERMODE.BASIC);
        QualitySettings.SetQualityLevel(graphic);
        isInit = true;
    }

    #region Init functions

    void SetUnlockCount()
    {
        // Eleven slots, MAX_MODE_COUNT plus two; each of the nine pairs below must map inside it
        // through ModeIndex. Values rise by 100 per step up in difficulty or container mode, from
        // 0 for EASY BASIC to 400 for HARD MIXED.
        unlockCount = new int[SystemValues.MAX_MODE_COUNT + 2];

        unlockCount[ModeIndex(DIFFICULT.EASY, CONTAINERMODE.BASIC)] = 0;
        unlockCount[ModeIndex(DIFFICULT.NORMAL, CONTAINERMODE.BASIC)] = 100;
        unlockCount[ModeIndex(DIFFICULT.HARD, CONTAINERMODE.BASIC)] = 200;

        unlockCount[ModeIndex(DIFFICULT.EASY, CONTAINERMODE.EXPLOSIVE)] = 100;
        unlockCount[ModeIndex(DIFFICULT.NORMAL, CONTAINERMODE.EXPLOSIVE)] = 200;
        unlockCount[ModeIndex(DIFFICULT.HARD, CONTAINERMODE.EXPLOSIVE)] = 300;

        unlockCount[ModeIndex(DIFFICULT.EASY, CONTAINERMODE.MIXED)] = 200;
        unlockCount[ModeIndex(DIFFICULT.NORMAL, CONTAINERMODE.MIXED)] = 300;
        unlockCount[ModeIndex(DIFFICULT.HARD, CONTAINERMODE.MIXED)] = 400;
    }
    void SetXmlData()
    {
        // Needs a TextAsset named XmlData under a Resources folder; without it Resources.Load
        // returns null and reading text throws.
        TextAsset xmlFile = Resources.Load<TextAsset>("XmlData");

        xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlFile.text);
        // Every node matching this path goes to RegionText.
        regionText = new RegionText(xmlDoc.SelectNodes("Quadavik/RegionText"));
    }

    void SetMaterial()
    {
        string path = string.Empty;

        matToButtons = new Material[2, (int)ColorType.Type_Max];
        for (int i = 0; i < matToButtons.GetLength(0); i++)
        {
            for (int j = 0; j < matToButtons.GetLength(1); j++)
            {
                // Row 0 loads Materials/BGContainer_ plus the ColorType name, and row 1 adds
                // _Dark; Resources.Load leaves null for any path that is missing.
                path = string.Format("Materials/BGContainer_{0}{1}",
                    ((ColorType)j).ToString(),
                    i.Equals(0) ? string.Empty : "_Dark");

                matToButtons[i, j] = Resources.Load(path, typeof(Material)) as Material;
            }
        }

        matToContainers = new Material[6, (int)ColorType.Type_Max];
        // Each index here equals the select value computed in GetMaterialToContainer, e.g. 3 is
        // _Rubber_Dark and 5 is _Item_Bad.
        string[] containerDarkKind = { string.Empty, "_Dark", "_Rubber", "_Rubber_Dark", "_Item", "_Item_Bad" };
        for (int i = 0; i < matToContainers.GetLength(0); i++)
        {
            for (int j = 0; j < matToContainers.GetLength(1); j++)
            {
                path = string.Format("Materials/Container{0}{1}",
                    ((ColorType)j).ToString(),
                    containerDarkKind[i]);

                matToContainers[i, j] = Resources.Load(path, typeof(Material)) as Material;
            }
        }

        matToGreyColor = new Material[6, 1];
        // The table is 6 by 1, so Length is 6 and each row gets the grey material with the
        // matching suffix.
        for (int i = 0; i < matToGreyColor.Length; i++)
        {
            path = string.Format("Materials/Container{0}{1}",
                ColorType.Grey.ToString(),
                containerDarkKind[i]);

            matToGreyColor[i, 0] = Resources.Load(path, typeof(Material)) as Material;
        }

        matToItemText = new Material[2];
        for (int i = 0; i < matToItemText.Length; i++)
        {
            // Index 0 loads ItemContainerTextGood and index 1 ItemContainerTextBad.
            path = string.Format("Materials/{0}{1}",
                "ItemContainerText",
                i.Equals(0) ? "Good" : "Bad");

            matToItemText[i] = Resources.Load(path, typeof(Material)) as Material;
        }
    }

    void SetItemSprite()
    {
        sprite_Item = new Dictionary<string, Sprite>();
        Sprite[] images = Resources.LoadAll<Sprite>("Item/");
        foreach (Sprite image in images)
        {
            string name = image.name;
            // Each sprite under Resources/Item is stored under every type whose name appears,
            // case-insensitively, in its own name; Add throws if two sprites match the same type.
            for (ItemType type = ItemType.NONE; type < ItemType.MAX; type++)
            {
                if (name.ToUpper().Contains(type.ToString().ToUpper()))
                {
                    sprite_Item.Add(type.ToString(), image);
                }
            }
        }
    }

    #endregion

    #region SetSettings
    /// <summary>
    /// Changes only the difficulty; the container mode stays as it was.
    /// </summary>
    public void SetGameMode(DIFFICULT _mode)
    {
        currentGameMode.difficult = _mode;
        _gameValue.Set(currentGameMode);
    }
    public void SetContainerMode(CONTAINERMODE _mode)
    {
        currentGameMode.containerMode = _mode;
        _gameValue.Set(currentGameMode);
    }

    public bool IsUnlock()
    {
        return save.GetUnlockMode(currentGameMode);
    }

    public bool CanUnlock()
    {
        return CanUnlock(currentGameMode);
    }
    public bool CanUnlock(KindOfGame type)
    {
        // EASY is always unlockable; any other difficulty needs the difficulty with the value one
        // lower, in the same container mode, to be unlocked already.
        return type.difficult == DIFFICULT.EASY ? true : save.GetUnlockMode(
            new KindOfGame(type.difficult - 1, type.containerMode));
    }

    public bool NextGameMode(bool isLeft)
    {
        bool isNext = false;
        // Moves by one step only while the result stays within 0 to MAX minus 1; at the edge it
        // returns false and leaves the mode and GameValue untouched.
        int check = (int)currentGameMode.difficult;

        check += isLeft ? -1 : 1;

        if (0 <= check && check < (int)DIFFICULT.MAX)
        {
            currentGameMode.difficult += isLeft ? -1 : 1;
            _gameValue.Set(currentGameMode);
            isNext = true;
        }

        return isNext;
    }

    public bool NextContainerMode(bool isLeft)
    {
        bool isNext = false;
        // Same bounds rule as NextGameMode, applied to the container mode.
        int check = (int)currentGameMode.containerMode;

        check += isLeft ? -1 : 1;

        if (0 <= check && check < (int)CONTAINERMODE.MAX)
        {
            currentGameMode.containerMode += isLeft ? -1 : 1;
            _gameValue.Set(currentGameMode);
            isNext = true;
        }

        return isNext;
    }

    public int GetUnlockCount()
    {
        return unlockCount[ModeIndex(currentGameMode.difficult, currentGameMode.containerMode)];
    }

    public Material GetMaterialToBGContainer(ColorType type, bool isDark)
    {
        return matToButtons[isDark ? 1 : 0, (int)type];
    }
    public Material GetMaterialToContainer(ColorType type, bool isDark = false, bool isRubber = false, int itemType = 0)
    {
        Material mat = null;
        int select = 0;

        // Dark and rubber flags win over itemType, which counts only when both are false: no flags
        // with itemType 2 give select 5, the _Item_Bad row, while isDark with itemType 2 gives
        // select 1.
        if (isDark && !isRubber)
            select = 1;
        else if (!isDark && isRubber)
            select = 2;
        else if (isDark && isRubber)
            select = 3;
        else if (itemType == 1)
        {
            select = 4;
        }
        else if (itemType == 2)
        {
            select = 5;
        }

        // Grey and Count use the one-column grey table; other colors index the container table by
        // their enum value.
        if (type == ColorType.Grey || type == ColorType.Count)
            mat = matToGreyColor[select, 0];
        else
            mat = matToContainers[select, (int)type];

        return mat;
    }

    public Material GetMaterialToItemText(bool isGood)
    {
        return isGood ? matToItemText[0] : matToItemText[1];
    }

    public Sprite GetItemSprite(ItemType type)
    {
        Sprite sprite = null;

        string name = type.ToString();

        // Returns null when SetItemSprite stored no sprite for this type.
        if (sprite_Item.ContainsKey(name))
            sprite = sprite_Item[name];

        return sprite;
    }
    #endregion

    #region for Database

    public bool ReportScore(int score, int drop)
    {
        Debug.Log("Report Score : " + score + " , " + drop);
        bool isNewRecord = false;

        // The getter gives 0 in tutorial modes, so any positive score there counts as a new
        // record. Otherwise score is replaced by the stored best, so the leaderboard always
        // receives the higher of the two: a best of 5000 and a score of 3000 submit 5000 and
        // return false.
        if (score > bestScore)
        {
            bestScore = score;
            isNewRecord = true;
        }
        else
            score = bestScore;

        // Keeps the largest drop count seen for the mode.
        if (drop > dropCount)
        {
            dropCount = drop;
        }

        LeaderboardAR.GetInstance.OnAddScoreToLeaderBorad(score);
        return isNewRecord;
    }
    #endregion

    #region Graphic

    /// <summary>
    /// 그래픽 설정을 한단계 올린다(UP 값에 따라 1,-1)
    /// </summary>
    public void ChangeGraphic(bool isUp)
    {
        // The level stays within 0 to 2: raising from 2 keeps 2 and lowering from 0 keeps 0.
        graphic = Mathf.Clamp(graphic + (isUp ? 1 : -1), 0, 2);
    }

    #endregion

    public bool IsUnlockCustomContainer()
    {
        return IsUnlockCustomContainer((IAPCONTAINER)IapContainerIndex);
    }
    public bool IsUnlockCustomContainer(IAPCONTAINER type)
    {
        // A stored 0 means the custom container is unlocked, and SetUnlockCustomContainer writes
        // exactly that 0.
        return save.GetUserData<int>(UserData.DATATYPE.Unlock, type) == 0;
    }
    public void SetUnlockCustomContainer(IAPCONTAINER type)
    {
        save.SetUserData(0, UserData.DATATYPE.Unlock, type);
    }

    #endregion

    public static void CopyData<T>(ref T[] data, ref T[] target)
    {
        // Allocates a fresh array of target's length and copies each element, so data no longer
        // refers to its previous array; elements of reference type are shared.
        data = new T[target.Length];
        for (int i = 0; i < target.Length; i++)
        {
            data[i] = target[i];
        }
    }
    public static int ModeIndex(DIFFICULT difficult, CONTAINERMODE mode)
    {
        // Flattens a pair into one index as difficulty times CONTAINERMODE.MAX plus container
        // mode; a negative result becomes 0.
        int index = (int)difficult * (int)CONTAINERMODE.MAX + (int)mode;
        return index < 0 ? 0 : index;
    }
    public struct KindOfGame
    {
        public DIFFICULT difficult;
        public CONTAINERMODE containerMode;

        public KindOfGame(DIFFICULT difficult, CONTAINERMODE containerMode)
        {
            this.difficult = difficult;
            this.containerMode = containerMode;
        }

        /// <summary>
        /// Same assignments as the constructor, for reuse of an existing value.
        /// </summary>
        public void Set(DIFFICULT difficult, CONTAINERMODE containerMode)
        {
            this.difficult = difficult;
            this.containerMode = containerMode;
        }

        public void Clear()
        {
            difficult = DIFFICULT.NONE;
            containerMode = CONTAINERMODE.NONE;
        }
    }

    /// <summary>
    /// Spawn parameters for the current mode, rebuilt by Set each time the mode changes.
    /// </summary>
    [System.Serializable]
    public class GameValue
    {
        public float[] colorRate = { 0.33f, 0.33f, 0.34f };
        public float[] itemRate = new float[0];

        public int m_nColorCount;
        public int[] ColorTypeRate;
        public int[] colorTypeCount;
        public int[] containerTypeCount;
        public int[] itemTypeCount;

        public float m_fGasTankRate;
        public float m_fRubberRate;
        public float m_itemRate;


        /// <summary>
        /// Weighted pool built by SetItem: each item type appears as many times as its percentage.
        /// </summary>
        List<ItemType> randomBox;

        public GameValue()
        {
        }
        public void Set(KindOfGame kind)
        {
            // Read at call time, so toggling isTogether has no effect here until Set runs again.
            bool _isSingle = GameData.GetInstance.isTogether == false;
            // In every difficulty, colorTypeCount, itemTypeCount and containerTypeCount each sum
            // to 30, matching 10 floors times 3 lines of containers, and ColorTypeRate sums to
            // 100.
            switch (kind.difficult)
            {
                case DIFFICULT.TUTORIAL:
                    // Tutorial skips the container switch, and every count goes to the first slot.
                    m_nColorCount = 1;
                    ColorTypeRate = new int[] { 100, 0, 0, 0, 0 };
                    colorTypeCount = new int[] { 30, 0, 0, 0, 0 };
                    itemTypeCount = new int[] { 30, 0, 0 };
                    containerTypeCount = new int[] { 30, 0, 0 };


                    break;

                case DIFFICULT.EASY:
                    m_nColorCount = 3;
                    ColorTypeRate = new int[] { 33, 33, 34, 0, 0 };
                    if (_isSingle)
                        colorTypeCount = new int[] { 10, 10, 10, 0, 0 };
                    else
                        colorTypeCount = new int[] { 10, 10, 10, 0, 0 };


                    if (_isSingle)
                        itemTypeCount = new int[]{     26,     4,  0};
                    else
                        itemTypeCount = new int[]{ 26,/*pastel*/   4,/*addition*/  0 };


                    switch (kind.containerMode)
                    {
                        case CONTAINERMODE.BASIC:
                            if (_isSingle)
                                containerTypeCount = new int[]{       30,/*CST*/    0,/*addition*/     0 };
                            else
                                containerTypeCount = new int[]{ 30,/*CST*/    0,/*addition*/      0 };


                            break;

                        case CONTAINERMODE.EXPLOSIVE:
                            if (_isSingle)
                                containerTypeCount = new int[]{   26,    4,    0};

                            else
                                containerTypeCount = new int[]{ 26,   4,   0 };


                            break;

                        case CONTAINERMODE.MIXED:
                            if (_isSingle)
                                containerTypeCount = new int[]{    24,  3, 3 };
                            else
                                containerTypeCount = new int[] { 24,  3, 3 };

                            break;
                    }

                    break;

                case DIFFICULT.NORMAL:

                    m_nColorCount = 4;
                    ColorTypeRate = new int[] { 25, 25, 25, 25, 0 };
                    if (_isSingle)
                        colorTypeCount = new int[] { 8, 8, 7, 7, 0 };
                    else
                        colorTypeCount = new int[] { 8, 8, 7, 7, 0 };


                    if (_isSingle)
                        itemTypeCount = new int[] { 26,/*pastel*/    4,/*addition*/  0 };
                    else
                        itemTypeCount = new int[] { 26,/*pastel*/    4,/*addition*/  0 };


                    switch (kind.containerMode)
                    {
                        case CONTAINERMODE.BASIC:
                            if (_isSingle)
                                containerTypeCount = new int[] { 30,/*CST*/    0,/*addition*/   0 };
                            else
                                containerTypeCount = new int[] { 30,/*CST*/    0,/*addition*/   0 };

                            break;

                        case CONTAINERMODE.EXPLOSIVE:
                            if (_isSingle)
                                containerTypeCount = new int[] { 26,    4,    0};
                            else
                                containerTypeCount = new int[] { 26,   4,   0 };

                            break;

                        case CONTAINERMODE.MIXED:
                            if (_isSingle)
                                containerTypeCount = new int[] { 24,  3, 3,} ;
                            else
                                containerTypeCount = new int[] { 24,  3, 3 };

                            break;
                    }

                    break;

                // HARD uses one set of counts for both single and together play.
                case DIFFICULT.HARD:

                    m_nColorCount = 5;
                    ColorTypeRate = new int[] { 20, 20, 20, 20, 20 };
                    colorTypeCount = new int[] { 6, 6, 6, 6, 6 };


                    itemTypeCount = new int[] { 25, 5, 0 };


                    switch (kind.containerMode)
                    {
                        case CONTAINERMODE.BASIC:
                            containerTypeCount = new int[] { 30,     0,     0 };
                            break;

                        case CONTAINERMODE.EXPLOSIVE:
                            containerTypeCount = new int[] { 25,     5,     0 };
                            break;

                        case CONTAINERMODE.MIXED:
                            containerTypeCount = new int[] { 23,     4,     3 };
                            break;
                    }
                    break;
            }
            // Rates depend on the container mode alone; a mode not listed, such as NONE, keeps the
            // previous rates.
            switch (kind.containerMode)
            {
                case CONTAINERMODE.TUTORIAL:
                    m_fGasTankRate = 0.0f;
                    m_fRubberRate = 0.0f;
                    m_itemRate = 0.2f;
                    break;

                case CONTAINERMODE.BASIC:
                    m_fGasTankRate = 0.0f;
                    m_fRubberRate = 0.0f;
                    m_itemRate = 0.2f;
                    break;

                case CONTAINERMODE.EXPLOSIVE:
                    m_fGasTankRate = 0.2f;
                    m_fRubberRate = 0.0f;
                    m_itemRate = 0.25f;
                    break;

                case CONTAINERMODE.MIXED:
                    m_fGasTankRate = 0.2f;
                    m_fRubberRate = 0.3f;
                    m_itemRate = 0.3f;
                    break;
            }

            if (kind.difficult.Equals(DIFFICULT.TUTORIAL) == false)
            {
                // Rebuilds COINTTOSCORE from the base table each time, so multipliers never
                // compound: a multiplier of 2.5 turns 20, 50, 100 into 50, 125, 250. Tutorial
                // keeps whatever table was set last.
                float mulitplier = SystemValues.COINMULTIPLIER[GameData.ModeIndex(kind.difficult, kind.containerMode)];
                SystemValues.COINTTOSCORE = new int[] {
                    (int)(SystemValues.BASICCOINTOSCORE[0] * mulitplier),
                    (int)(SystemValues.BASICCOINTOSCORE[1] * mulitplier),
                    (int)(SystemValues.BASICCOINTOSCORE[2] * mulitplier)
                };
            }

        }
        public void SetItem(params ItemPersent[] types)
        {
            // Each percentage becomes that many copies: entries A 70 and B 30 give a 100-item
            // pool, so A is drawn with probability 0.7. Zero or negative percentages add nothing.
            randomBox = new List<ItemType>();

            for (int i = 0; i < types.Length; i++)
            {
                ItemPersent _type = types[i];
                for (int j = 0; j < _type.persent; j++)
                {
                    randomBox.Add(_type.type);
                }
            }
        }

        public ItemType GetRandomItem()
        {
            // SetItem must have produced a non-empty pool first; the pick is uniform over the
            // pool, so the shuffle does not change the odds.
            randomBox.Shuffle(500);
            return randomBox[Random.Range(0, randomBox.Count)];
        }
    }
}
