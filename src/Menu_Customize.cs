/*
 * Lets the player browse, recolor and buy custom container sets. On first open, Init builds one
 * display per IAPCONTAINER from ContainerManager's boxes. conIndex, clamped between min and max,
 * picks the display shown, and UpdateUI refreshes the arrows, price, lock state and buy button for
 * it. Buying takes the coins, unlocks and selects the set, then plays UnlockStageEffect. Closing
 * keeps the browsed set only if it is unlocked, then saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Quadavik.SaveSystem;
using Quadavik.XmlData;

public class Menu_Customize : MenuController
{
    [SerializeField]
    private Transform parentContainers;
    private CustomizeBox[] customizeBoxs;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private GameObject buyButton;
    [SerializeField]
    private GameObject arrowL;
    [SerializeField]
    private GameObject arrowR;

    /// <summary>
    /// Upper bound of conIndex; since it indexes customizeBoxs and priceOfCustom, it must not
    /// exceed their last index.
    /// </summary>
    private int max = 9;
    private UI_ContainerButton button;
    private int min = 0;
    private int conIndex = 0;
    private bool isOpen;
    private bool isCreate;
    private Vector3 scaleToContainer;
    private Vector3 scaleUpToContainer;
    private Vector3 rotateToContainer;

    /// <summary>
    /// Marks each container and color pair already seen through InputCenter.
    /// </summary>
    private bool[,] checkAchiveColor = new bool[(int)IAPCONTAINER.Count, (int)ColorType.Type_Max];
    /// <summary>
    /// Counts down once for each newly seen pair.
    /// </summary>
    private int countAchiveColor = 50;

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();

        if (!isCreate)
            Init();

        isOpen = true;

        button = Button(0);
        // A saved selection that is not unlocked falls back to set 0 before browsing starts.
        if (!GD.IsUnlockCustomContainer())
        {
            Debug.LogError(string.Format("{0} is not unlock. check your savedata", (IAPCONTAINER)GD.IapContainerIndex));
            GD.IapContainerIndex = 0;
        }
        conIndex = GD.IapContainerIndex;
        UpdateUI();
    }

    protected override void FCloseMenu()
    {
        base.FCloseMenu();

        // Skips saving when the menu was never opened.
        if (!isOpen)
            return;

        // Browsing a locked set leaves the saved selection unchanged.
        if (GD.IsUnlockCustomContainer((IAPCONTAINER)conIndex))
            GD.IapContainerIndex = conIndex;

        isOpen = false;

        SaveDataManager.GetInstance.Save();
    }

    private void Init()
    {
        ContainerManager cm = ContainerManager.GetInstance;
        customizeBoxs = new CustomizeBox[(int)IAPCONTAINER.Count];
        Vector3 boxScale = new Vector3(10f, 10f, 10f);

        for (IAPCONTAINER i = IAPCONTAINER.Cargo; i < IAPCONTAINER.Count; i++)
        {
            // Each set is cloned and scaled by 10, then its containers are moved under a new empty
            // parent. The clone is destroyed afterwards, leaving only the moved containers.
            Transform clone = Instantiate(cm.GetContainerBox(i, false).gameObject, parentContainers).transform;
            ContainerBox cb = clone.GetComponent<ContainerBox>();

            clone.localPosition = Vector3.zero;
            clone.localScale = boxScale;


            Transform parent = new GameObject().transform;
            parent.SetParent(parentContainers);
            parent.localPosition = Vector3.zero;
            parent.localScale = new Vector3(1f, 1f, 1f);


            ContainerComponent[] containers = cb.Containers;
            for (int j = 0; j < containers.Length; j++)
            {
                Transform child = containers[j].transform;
                // worldPositionStays true keeps the size and position the containers had in the
                // scaled clone.
                child.SetParent(parent, true);
            }

            parent.name = clone.name;
            customizeBoxs[(int)i] = parent.gameObject.AddComponent<CustomizeBox>();
            customizeBoxs[(int)i].Init(containers, i, cb.IsMatchContainer);
            Destroy(clone.gameObject);
        }

        // The display's parent is parentContainers; its scale and rotation are kept so
        // UnlockStageEffect can restore them. The enlarged scale is 1.1 times that, e.g. 1 becomes
        // 1.1.
        scaleToContainer = customizeBoxs[0].transform.parent.localScale;
        scaleUpToContainer = new Vector3(scaleToContainer.x * 1.1f, scaleToContainer.y * 1.1f, scaleToContainer.z * 1.1f);
        rotateToContainer = customizeBoxs[0].transform.parent.localEulerAngles;
        isCreate = true;
    }

    private void UpdateUI()
    {
        // The left arrow hides only at min and the right arrow only at max.
        arrowL.SetActive((conIndex == max) || (min < conIndex));
        arrowR.SetActive((conIndex == min) || (conIndex < max));

        bool isUnlock = GD.IsUnlockCustomContainer((IAPCONTAINER)conIndex);
        buyButton.SetActive(!isUnlock);
        button.SetButtonLock(!isUnlock, true);
        button.SetButtonText(GD.regionText.GetText(TextType.IAPContainers, conIndex));
        priceText.text = SystemValues.priceOfCustom[conIndex].ToString();
        for (int i = 0; i < customizeBoxs.Length; i++)
        {
            // Only the display at conIndex is enabled.
            customizeBoxs[i].SwitchEnalbe(i.Equals(conIndex));
        }
    }

    public override void InputLR(string buttonName, bool isLeft)
    {
        button.OnPressSide(isLeft);
        // Clamped, so pressing right at 9 stays at 9.
        conIndex = Mathf.Clamp(conIndex + (isLeft ? -1 : 1), min, max);

        UpdateUI();
    }

    public override void InputCenter()
    {
        customizeBoxs[conIndex].SetNextColor();
        ChangeType.CONTAINERCOLOR key = customizeBoxs[conIndex].colorType;
        // Only the first visit to a pair counts; from the 50th new pair on, each new pair logs.
        if (!checkAchiveColor[conIndex, (int)key])
        {
            checkAchiveColor[conIndex, (int)key] = true;
            if (--countAchiveColor <= 0)
            {
                Debug.Log("Hidden Achievement");
            }
        }
    }


    public void OnBuyCustomContanier()
    {
        int price = SystemValues.priceOfCustom[conIndex];
        // Without enough coins the buy-coin screen opens and nothing changes.
        if (price > GD.userCoin)
        {
            MainUIManager.GetInstance.OnShowBuyCoin(null);
            return;
        }

        GD.userCoin -= price;
        GD.SetUnlockCustomContainer((IAPCONTAINER)conIndex);
        GD.IapContainerIndex = conIndex;

        // Started by name, so this string must match the coroutine's method name.
        StartCoroutine("UnlockStageEffect");
    }

    private IEnumerator UnlockStageEffect()
    {
        // Ray and UI input stay locked for the whole sequence and are released at its end.
        GD.isRayLocked = true;
        GD.isUILocked = true;
        GameObject con = customizeBoxs[conIndex].transform.parent.gameObject;
        Transform trans = con.transform;
        float duration = 1.5f;

        // Shakes and scales up the shared parent of all displays for 1.5 seconds.
        iTween.ShakeRotation(con, iTween.Hash("amount", new Vector3(10f, 10f, 10f), "time", duration));
        iTween.ScaleTo(con, iTween.Hash("scale", scaleUpToContainer, "time", duration, "islocal", true));
        GD.audio.PlaySE("snd_DrumRoll");
        yield return new WaitForSeconds(duration);

        GD.factory.PlayGameEffect((int)EffectIndex.UNLOCK_CUSTOM, trans);
        GD.audio.PlaySE("snd_Container_Remove");
        button.SetButtonLock(false, true);
        GD.SetUnlockCustomContainer((IAPCONTAINER)conIndex);
        yield return new WaitForSeconds(0.1f);

        // Restores the rotation and scale captured in Init, undoing the shake and scale-up.
        trans.localEulerAngles = rotateToContainer;
        trans.localScale = scaleToContainer;
        yield return null;

        // UpdateUI now hides the buy button because the set is unlocked.
        UpdateUI();
        SaveDataManager.GetInstance.Save();
        GD.isRayLocked = false;
        GD.isUILocked = false;
    }
}
