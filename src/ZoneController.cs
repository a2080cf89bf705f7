/*
 * Builds and tracks the container tower. CreateNewTower fills every floor and line with random
 * boxes, alternating orientation per floor, and Create places each box and subscribes it to the
 * shared touch and physics delegates. The tutorial replaces or recolours single slots through
 * AppearBox. SaveContainerInfo snapshots every slot in order, and ReviveTower rebuilds from it
 * floor by floor, dropping empty floors and centring a lone survivor. A coroutine publishes the
 * highest floor every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quadavik.Game;

// 타워 관련
public class ZoneController : MonoBehaviour
{
    private static ZoneController instance;

    public delegate void DlTouchedBox(int num);
    /// <summary>
    /// Each created box adds one handler to these delegates. Both are set to null before a tower is
    /// built, so old boxes stop receiving calls.
    /// </summary>
    public DlTouchedBox TouchedBox;
    public System.Action PhysicalOperation;

    public Transform ContainerTower;

    private GameObject background;

    public GameObject tutorial;

    private GameController GC;
    private GameData GD;

    /// <summary>
    /// Indexed as floor * MAX_CONTAINER_LINE + line in a newly built tower.
    /// </summary>
    public ContainerBox[] containers { get; private set; }
    /// <summary>
    /// Holds one entry per slot in slot order; empty or dropped slots hold a default entry whose
    /// isAlive is false.
    /// </summary>
    private Queue<ContainerInfo> savedInfos = new Queue<ContainerInfo>();

    private Vector3 rowAngles = new Vector3(0, 90, 90); 
    private Vector3 columeAngles = new Vector3(0, 0, 90);
    private Vector3 localScales = new Vector3(1, 1, 1);

    /// <summary>
    /// Counts floors that MediationReviveInfo skipped because no box survived on them;
    /// SaveContainerInfo resets it.
    /// </summary>
    private int mediateFloor = 0;

    private bool isSavedInfo = false;

    public static ZoneController GetInstance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        GD = GameData.GetInstance;
        GC = GameController.GetInstance;

        tutorial.SetActive(GD.isTutorial);
    }

    void Start()
    {
        StartCoroutine(UpdateFloor());
    }

    private void Create(ContainerInfo info, int index, int floor, int line, bool isRow, bool isForceIAP = false)       // 타워 고정된 정해진 위치에 생성할 때 사용
    {
        GameObject prefBox = ContainerManager.GetInstance.GetContainerBox(info.iap, isForceIAP).gameObject;
        ContainerBox box = Instantiate(prefBox, ContainerTower).GetComponent<ContainerBox>();
        Transform _transform = box.transform;
        box.Set(info);

        if (isRow)
        {
            _transform.localPosition = new Vector3(-4 + line * 4, 4 * floor, 0);
            _transform.localEulerAngles = rowAngles;
            _transform.localScale = localScales;
        }
        else
        {
            _transform.localPosition = new Vector3(0, 4 * floor, -4 + line * 4);
            _transform.localEulerAngles = columeAngles;
            _transform.localScale = localScales;
        }

        containers[index] = box;
        //이벤트 처리
        box.GetComponent<Rigidbody>().drag = 0;
        // Each box is subscribed once here, so code that replaces a box must unsubscribe the old
        // one first, as AppearBox does.
        this.TouchedBox += box.SetTouchState;
        this.PhysicalOperation += box.FixedPhysics;
    }

    /// <summary>
    /// Rubber and gas tank boxes keep their own IAP type. Other boxes without an item use
    /// GD.IapContainer, or Cargo in the tutorial. Boxes with an item use Item_Mario when
    /// GD.IapContainer is Mario and Item otherwise.
    /// </summary>
    private IAPCONTAINER GetIAP(ContainerType con, ContainerItemType item)
    {
        IAPCONTAINER iap = IAPCONTAINER.Cargo;
        if (con.Equals(ContainerType.Rubber))
        {
            iap = IAPCONTAINER.Rubber;
        }
        else if (con.Equals(ContainerType.GasTank))
        {
            iap = IAPCONTAINER.GasTank;
        }
        else
        {
            if (item.Equals(ContainerItemType.None))
            {
                iap = GD.isTutorial ? IAPCONTAINER.Cargo : GD.IapContainer;
            }
            else
            {
                switch (GD.IapContainer)
                {
                    case IAPCONTAINER.Mario:
                        iap = IAPCONTAINER.Item_Mario;
                        break;
                    default:
                        iap = IAPCONTAINER.Item;
                        break;
                }
            }
        }
        return iap;
    }

    public void CreateNewTower()
    {
        DestroyTower();
        TouchedBox = null;                                          // 타워의 박스가 터치되었는지 이벤트 처리에 연결 해제
        PhysicalOperation = null;

        containers = new ContainerBox[GD.MaxContainerCount];
        // Together mode always uses the HARD floor count; otherwise the difficulty picks it.
        int maxFloor = SystemValues.MAX_CONTAINER_FLOOR[GD.isTogether ? (int)DIFFICULT.HARD : (int)GD.difficult];
        int boxNum = 0;
        bool isRow = false;
        for (int floor = 0; floor < maxFloor; floor++)
        {
            for (int line = 0; line < SystemValues.MAX_CONTAINER_LINE; line++)
            {
                ContainerType container = GC.GetRandomContainer();
                ColorType color = GC.GetRandomColor();
                ContainerItemType item = GC.GetRandomItem();
                // Outside the tutorial, every box on HideAboveFloor or higher starts with a hidden
                // colour.
                bool isHiddenColor = (!GD.isTutorial && floor >= GC.HideAboveFloor) ? true : false;
                IAPCONTAINER iap = GetIAP(container, item);

                ContainerInfo info = new ContainerInfo(boxNum, container, color, item, iap, isHiddenColor);
                Create(info, boxNum, floor, line, isRow);
                boxNum++;
            }
            // Orientation flips per floor, so floor 0 is a column and floor 1 a row; AppearBox
            // assumes the same pattern.
            isRow = !isRow;
        }
        SystemValues.offsetContainerPopup = SystemValues.distanceOfFloor * 4;
    }

    public ContainerBox AppearBox(ColorType color, int floor, int line, bool hasItem, bool isFreeze = false)
    {
        floor--;
        line--;

        int index = floor * SystemValues.MAX_CONTAINER_LINE + line;

        if (hasItem)
        {
            // The old box is unsubscribed and destroyed, and a Good item box is created in the
            // same slot. floor % 2 == 1 gives a row floor, which matches CreateNewTower.
            TouchedBox -= containers[index].SetTouchState;
            PhysicalOperation -= containers[index].FixedPhysics;
            Destroy(containers[index].gameObject);
            ContainerInfo info = new ContainerInfo(index, ContainerType.Normal, color, ContainerItemType.Good, IAPCONTAINER.Item, false);
            Create(info, index, floor, line, floor % 2== 1, true);
        }

        var box = containers[index];
        box.SetTutorialColor(color, isFreeze);
        return box;
    }

    public void FreezeAllBox(bool isFreeze)
    {
        for (int i = 0; i < containers.Length; i++)
        {
            if(containers[i] != null)
                containers[i].FreezeBox(isFreeze);
        }
    }

    public bool IsExistColor(ColorType color)       // 타워 전제에서 특정 색상이 존재하는지 확인하는 함수 [colorType] : 찾는 색상 / 일치하는 색상이 있으면 true, 없으면 false
    {
        bool isExist = false;
        for (int i = 0; i < containers.Length; i++)
        {
            ContainerBox _container = containers[i];
            // Boxes that have hit the ground, or whose colour the floor lock has hidden, do not
            // count as present.
            if (_container != null && _container.isHitGround == false && _container.colorType == color && _container.wasColorHiddenByFloorLock == false)
            {
                isExist = true;
                break;
            }
        }
        return isExist;
    }

    public void SaveContainerInfo()
    {
        savedInfos.Clear();
        mediateFloor = 0;

        int activeCount = 0;
        for(int i = 0; i < containers.Length; i++)
        {
            ContainerBox container = containers[i];

            // A null slot, or one whose box has dropped successfully, is saved as a default entry
            // so queue positions still match slots.
            if(container != null && !container.isDropSuccess)
            {
                savedInfos.Enqueue(new ContainerInfo(container.boxNum, container.containerType, container.colorType, container.itemType, container.iapType, container.wasColorHiddenByFloorLock));
                activeCount++;
            }
            else
            {
                savedInfos.Enqueue(new ContainerInfo());
            }
        }
        isSavedInfo = true;
    }

    public void ReviveTower(System.Action callback)
    {
        if(!isSavedInfo)
        {
            Debug.LogError("Can't revive tower. because not saved container's info. (\"SaveContainerInfo\")");
            return;
        }
        DestroyTower();
        Debug.Log("Revive tower");
        BackgroundManager.GetInstance.OnRevive();

        int maxFloor = SystemValues.MAX_CONTAINER_FLOOR[GD.isTogether ? (int)DIFFICULT.HARD : (int)GD.difficult];
        // Starts true because it flips at the top of each pass, which gives floor 0 a column as in
        // CreateNewTower. It also flips for skipped floors.
        bool isRow = true;
        int savedCnt = savedInfos.Count;
        int boxNum = 0;
        int floorNum = 0;

        TouchedBox = null;                                          // 타워의 박스가 터치되었는지 이벤트 처리에 연결 해제
        PhysicalOperation = null;                                   // 타워의 박스가 FixedPhysics인지 이벤트 처리에 연결 해제

        containers = new ContainerBox[savedCnt];

        // Counts the boxes created in each rebuilt slot; any slot with two or more is logged
        // below.
        int[,] countOfCheck = new int[maxFloor, SystemValues.MAX_CONTAINER_LINE];

        for (int floor = 0; floor < maxFloor; floor++)
        {
            ContainerInfo[] infos;
            
            isRow = !isRow;
            if (savedInfos.Count <= 0) break;
            // A floor with no survivor is skipped without raising floorNum, so the floors above it
            // move down one level.
            if (!MediationReviveInfo(out infos)) continue;

            for (int line = 0; line < infos.Length; line++)
            {
                Create(infos[line], boxNum, floorNum, line, isRow);
                boxNum++;
                countOfCheck[floorNum, line]++;
            }
            floorNum++;
        }
        
        // The game stays paused after the rebuild until the caller resumes it, as the K key path
        // does by resetting timeScale to 1.
        Time.timeScale = 0;
        
        for(int row = 0; row < countOfCheck.GetLength(0);row++)
        {
            for(int line = 0; line < countOfCheck.GetLength(1); line++)
            {
                if(countOfCheck[row,line] >= 2)
                {
                    Debug.Log(string.Format(">>>==== Floor : {0} Line : {1} count : {2} ====<<<", row, line, countOfCheck[row,line]));
                }
            }
        }

        isSavedInfo = false;
        callback();
    }

    public void DestroyTower()
    {
        if(containers == null)
        {
            return;
        }
        Debug.Log("Destroy Tower");
        // Children are collected before any Destroy call, so the loop works on a fixed snapshot.
        GameObject[] containerList = new GameObject[ContainerTower.childCount];
        for (int i = 0; i < containerList.Length; i++)
        {
            containerList[i] = ContainerTower.GetChild(i).gameObject;
        }
        for (int i = 0; i < containerList.Length; i++)
        {
            Destroy(containerList[i]);
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.K))
        {
            SaveContainerInfo();
            ReviveTower(()=> 
            {
                return;
            });
            Time.timeScale = 1;
        }
    }

    public void FixedPhysic()
    {
        // Invoking a null delegate throws, so at least one box must be subscribed.
        PhysicalOperation();
    }

    private bool MediationReviveInfo(out ContainerInfo[] infos)
    {
        bool isNext = true;
        ContainerInfo[] tempInfos = new ContainerInfo[SystemValues.MAX_CONTAINER_LINE];
        ContainerInfo aliveInfo = new ContainerInfo();  

        int aliveCnt = 0;
        for (int i = 0; i < tempInfos.Length; i++)
        {
            if (savedInfos.Count <= 0) break;
            ContainerInfo info = savedInfos.Dequeue();

            tempInfos[i] = info;
            aliveCnt += info.isAlive ? 1 : 0;
            aliveInfo = info.isAlive ? info : aliveInfo;
        }
        // Example: [dead, dead, alive] becomes [empty, alive, empty]. With two or more alive, the
        // floor keeps its layout, dead entries included.
        if (aliveCnt == 1)                  // 하나만 살아있을 때
        {
            tempInfos[0] = new ContainerInfo();
            tempInfos[1] = aliveInfo;
            tempInfos[2] = new ContainerInfo();
        }
        else if (aliveCnt == 0)             // 다 떨어져있으면
        {
            mediateFloor++;
            isNext = false;
        }
        infos = tempInfos;
        return isNext;
    }

    private IEnumerator UpdateFloor()
    {
        while(true)
        {
            int floor = 0;
            // containers must be assigned before Start, because the first pass runs as soon as the
            // coroutine starts.
            for(int i = 0; i < containers.Length; i++)
            {
                ContainerBox box = containers[i];
                if (box != null && box.m_nCurrentFloor > floor)
                {
                    floor = box.m_nCurrentFloor;
                }
            }
            // floor starts at 0, so the published value is never below 0.
            SystemValues.highestFloor = floor;
            yield return null;
        }
    }
}
