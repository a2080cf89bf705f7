/*
 * Base for the menu screens: Awake caches GameData and the CanvasGroup and then calls the subclass
 * hook OnAwake. MenuManager shows or hides a screen through TurnMenuVisible, which runs FOpenMenu
 * or FCloseMenu after switching the object. Subclasses reach the serialized containerButtons
 * through Button, and the last element is treated as the back button both by BackMenuName and by
 * MenuManager.backButton. Arrow taps reach a screen through the virtual InputLR and InputCenter.
 */
using UnityEngine;

public abstract class MenuController : MonoBehaviour
{
    protected GameData GD;
    CanvasGroup CG;
    [SerializeField] UI_ContainerButton[] containerButtons;
    bool isInit;

    public string BackMenuName { get { return containerButtons[containerButtons.Length - 1].name; } }
    /// <summary>
    /// Index of MenuManager's selected object within containerButtons; it is 0 when the object is
    /// none of them, which reads the same as the first button.
    /// </summary>
    protected int currentButtonNum
    {
        get
        {
            int ret = 0;
            for (int i = 0; i < containerButtons.Length; i++)
            {
                if (containerButtons[i].gameObject == MenuManager.GetInstance.selectedButton)
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }
    }

    void Awake()
    {
        this.GD = GameData.GetInstance;

        // Without an initialised GameData the component disables itself, so OnAwake is skipped and
        // Unity won't call Start or OnStart while it stays disabled; TurnMenuVisible fetches the
        // CanvasGroup on demand in that case.
        if (!GD.isInit)
        {
            this.enabled = false;
            return;
        }
        
        CG = GetComponent<CanvasGroup>();

        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    protected virtual void OnAwake() { }
    protected virtual void OnStart() { }

    protected UI_ContainerButton Button(int num)
    {
        UI_ContainerButton ret = containerButtons[0];
        // Indexes at or past the array length fall back to the first button.
        if (containerButtons.Length > 0 && num < containerButtons.Length)
        {
            ret = containerButtons[num];
        }
        return ret;
    }

    protected virtual void FOpenMenu() {
        if (containerButtons.Length <= 0)
            return;

        for (int i = 0; i < containerButtons.Length; i++)
        {
            containerButtons[i].OnDeselect();
        }
        // The last button becomes the target of the device back key; a subclass may replace it
        // after calling this.
        MenuManager.GetInstance.backButton = containerButtons[containerButtons.Length - 1].gameObject;
    }
    protected virtual void FCloseMenu()
    {
        
    }

    protected virtual void SetArrow(int button, int index, int min, int max)
    {
        // Trace: min 0, max 10 and index 0 draws only the right arrow, index 10 only the left,
        // index 5 both, and min, max and index all 0 draws none.
        if (min + max + index == 0)
        {
            Button(button).SetArrowText(string.Empty);
        }
        else if (index == min)
        {
            Button(button).SetArrowText("                 >");
        }
        else if (index == max)
        {
            Button(button).SetArrowText("<                 ");
        }
        else if (min < index && index < max)
        {
            Button(button).SetArrowText("<                >");
        }
        else
        {
            Button(button).SetArrowText(string.Empty);
        }
    }


    public void TurnMenuVisible(bool _OnOff)
    {
        if (CG == null)
        {
            CG = GetComponent<CanvasGroup>();
        }
        // The object is switched before the open or close hook runs, so FOpenMenu works on an
        // active object.
        this.gameObject.SetActive(_OnOff);
        CG.interactable = _OnOff;
        if (_OnOff)
        {
            CG.alpha = 1;
            FOpenMenu();
        }
        else
        {
            CG.alpha = 0;
            FCloseMenu();
        }

    }

    public void LockMenu(int num, bool isLock, bool hideLockImage = false)
    {
        // Only the upper bound is checked; indexes past the end are ignored.
        if (containerButtons.Length > num)
        {
            containerButtons[num].SetButtonLock(isLock, hideLockImage);
        }
    }

    /// <summary>
    /// Button 클릭 시 버튼이름으로 결과값 출력
    /// </summary>
    public virtual void InputLR(string buttonName, bool isLeft)
    {

    }

    /// <summary>
    /// 두 개의 화살표가 있고, 두 화살표를 가운데 클릭했을 때 실행
    /// </summary>
    public virtual void InputCenter()
    {

    }
}
