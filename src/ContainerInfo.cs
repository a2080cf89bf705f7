using UnityEngine;

[System.Serializable]
public struct ContainerInfo
{
    /// <summary>
    /// boxNum is the index in ZoneController.containers. A default ContainerInfo has isAlive false,
    /// which is how the revive logic marks an empty slot.
    /// </summary>
    public int boxNum;                      // (Container) 'boxNum'번째 컨테이너
    public Quadavik.Game.ContainerType container;          // (Container) ContainerType - Container (나무, 고무, 가스통등....)
    public ColorType color;                 // (Container) ColorType - Container (블루, 레드...)
    public Quadavik.Game.ContainerItemType item;           // (Container) ContainerItemType - Container 내부에 생성될 아이템(하트, 앵커...)

    public IAPCONTAINER iap;                // 박스 상점 구조
    public bool isHiddenColor;              // 이 컨테이너의 색상이 보이지 않는지 여부
    public bool isAlive;                    // 살아있음?

    public ContainerInfo(int boxNum, Quadavik.Game.ContainerType container, ColorType color, Quadavik.Game.ContainerItemType item, IAPCONTAINER iap, bool isHiddenColor)
    {
        this.boxNum = boxNum;
        this.container = container;
        this.color = color;
        this.item = item;
        this.isHiddenColor = isHiddenColor;
        this.iap = iap;
        isAlive = true;
    }
}
