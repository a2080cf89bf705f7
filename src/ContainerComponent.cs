/*
 * Colors a container mesh through ContainerManager, switches its game object on or off, and passes
 * destruction on to an optional component. Init must run before SetColor, because SetColor stores
 * no material until Init has set the type.
 */
using UnityEngine;

public class ContainerComponent : MonoBehaviour
{
    [SerializeField] private MeshRenderer rend;
    [SerializeField] private DynamicDesturction broken;
    bool isInit;

    GameObject myObj;
    public IAPCONTAINER iapType { get; private set; }

    private void Awake()
    {
        myObj = gameObject;
    }

    public void Init(IAPCONTAINER iap, ColorType color)
    {
        isInit = true;
        this.iapType = iap;
        this.SetColor(color);
    }

    public virtual void SetColor(ColorType color)
    {
        // Without Init the type is unset, so the call only logs the object name and leaves the
        // material unchanged.
        if (!isInit)
        {
            Debug.Log(string.Format("<color=red>{0} is not init </color>", name));
            return;
        }

        this.rend.material = ContainerManager.GetInstance.GetMaterial(iapType, color);
    }

    public void EnableDynamicDestruction()
    {
        if (broken != null)
            broken.EnableDynamicDestruction();
    }

    public void SwitchEnalbe(bool isShow)
    {
        // Covers a call that arrives before Awake has cached the object.
        if (myObj == null)
            myObj = gameObject;

        myObj.SetActive(isShow);
    }
}
