/*
 * Achievement entry in a menu built on UI_ContainerButton. Selecting it reports its key to the
 * callback given to InitAchieveData and starts a sine rotation. Deselecting stops the rotation and
 * levels the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ModeAchievement : UI_ContainerButton
{
    [SerializeField]
    UnityEngine.UI.Image imageAchieve;

    [SerializeField]
    BGFX_sineRotate sineRotate;

    public ACHIEVEMENT key;

    public delegate void DlUpdateAchievement(ACHIEVEMENT key);
    private DlUpdateAchievement UpdateUI;

    /// <summary>
    /// The empty override skips the base material setup and the initial deselect and unlock.
    /// meshContainer stays null, so SetButtonLock must not be called on this button.
    /// </summary>
    protected override void OnAwake()
    {

    }

    public void InitAchieveData(ACHIEVEMENT key, DlUpdateAchievement UpdateUI)
    {
        this.UpdateUI = UpdateUI;
        this.key = key;
        // GD is already set, because the base Awake assigns it before calling OnAwake.
        imageAchieve.sprite = GD.achievement.GetIcon(key);
    }

    public override void OnSelect()
    {
        if (UpdateUI != null)
        {
            UpdateUI(key);
        }

        sineRotate.enabled = true;
        base.OnSelect();
    }

    public override void OnDeselect()
    {
        sineRotate.enabled = false;
        // Resets the angles left behind by the sine rotation.
        transform.localEulerAngles = Vector3.zero;

        base.OnDeselect();
    }
}
