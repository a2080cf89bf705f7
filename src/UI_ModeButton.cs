/*
 * Drives one menu button that stands for a game mode, a pairing of container mode and difficulty.
 * InitModeData stores the mode and the callbacks, labels the button and sets its lock look from
 * save data. Selecting the button writes its mode into GD and reports its lock state through
 * UpdateUI. UnlockEffect plays a shake-and-scale animation, clears the lock, saves the unlocked
 * mode and then runs the stored callbacks, so InitModeData must run before it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_ModeButton : UI_ContainerButton
{
    
    #region SerializeField
    [SerializeField]
    private MeshRenderer menuContainers = null;
    [SerializeField]
    private BGFX_sineRotate sineRotate = null;
    [SerializeField]
    private Image UI_Lock = null;
    [SerializeField]
    private Text tex_Level = null;
	#endregion

    #region Private Fields
    private GameData.KindOfGame type;
    #endregion
	
    #region Delegation
    public delegate void DlBoolCallback(bool isBool);
	#endregion
	
    #region Callback
    private DlBoolCallback UpdateUI;
    private System.Action UpdateUnlock;
    private System.Action CheckRateUs;
    #endregion

    #region Public Properties
    public GameData.KindOfGame kindOfGame { get { return type; } }

    /// <summary>
    /// Set only by SetStageText and read by SetButtonLock to pick the background material, which is
    /// why InitModeData calls SetStageText first.
    /// </summary>
    ColorType menuColor;
    #endregion

	#region Cycle Methods

    protected override void OnAwake()
    {
    }

    void SetStageText()
    {
        switch (type.containerMode)
        {
            case CONTAINERMODE.BASIC:
                menuColor = ColorType.Red;
                break;
            case CONTAINERMODE.EXPLOSIVE:
                menuColor = ColorType.Blue;
                break;
            case CONTAINERMODE.MIXED:
                menuColor = ColorType.Green;
                break;
        }
        // The enum values start at zero, so the label starts at one: a containerMode of 1 and a
        // difficulty of 0 give "2-1".
        string modeNumber = ((int)type.containerMode + 1).ToString();
        string difficultyNumber = ((int)type.difficult + 1).ToString();

        tex_Level.text = string.Format("{0}-{1}", modeNumber, difficultyNumber);
    }

	#endregion
	
    #region Public Methods
    public void InitModeData(DlBoolCallback UpdateUI, System.Action UpdateUnlock, GameData.KindOfGame type)
    {
        this.type = type;
        this.UpdateUI = UpdateUI;
        this.UpdateUnlock = UpdateUnlock;
        SetStageText();
        SetButtonLock(!SaveDataManager.GetInstance.GetUnlockMode(type), GD.CanUnlock(type));
    }

	public void UnlockEffect(System.Action callback)
	{
		CheckRateUs = callback;
		StartCoroutine("UnlockStageEffect");
	}
    #endregion

    #region Override Methods
    public override void SetButtonLock(bool _isLock, bool canUnlock = true)
    {
        // A locked mode that cannot be unlocked yet gets the darker menu tint, and the level text
        // shows only while the mode is unlocked.
        UI_Lock.color = canUnlock ? Color.white : MenuManager.Color_MenuLocked_Dard;
        UI_Lock.enabled = _isLock;
        tex_Level.enabled = !_isLock;
        menuContainers.material = GD.GetMaterialToBGContainer(menuColor, _isLock);

        // Kept so that OnSelect can pass the current lock state to UpdateUI.
        m_bIsLocked = _isLock;
    }
    #endregion

    #region Event Handler Methods
    public override void OnSelect()
    {
		GD.SetGameMode(type.difficult);
		GD.SetContainerMode(type.containerMode);
        sineRotate.enabled = true;
        // UpdateUI stays null until InitModeData has run.
        if (UpdateUI != null)
            UpdateUI(m_bIsLocked);
        base.OnSelect();
    }

    public override void OnDeselect()
    {
        sineRotate.enabled = false;
        // Clears the tilt left by the sine rotation.
        transform.localEulerAngles = Vector3.zero;

        base.OnDeselect();
    }

    public override void OnSubmit()
    {
        base.OnSubmit();
    }

    IEnumerator UnlockStageEffect()
    {
        // Blocks ray and UI input for the whole animation; both flags are released only at the end
        // of the coroutine.
        GD.isRayLocked = true;
        GD.isUILocked = true;
        float duration = 1.5f;
        iTween.ShakeRotation(this.gameObject, iTween.Hash("amount", new Vector3(10.0f, 10.0f, 10.0f), "time", duration) );
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", duration, "islocal", true));
        GD.audio.PlaySE("snd_DrumRoll");
        yield return new WaitForSeconds(duration);
        GD.factory.PlayGameEffect((int)EffectIndex.UNLOCK_MODE, transform);
        GD.audio.PlaySE("snd_Container_Remove");
        GD.audio.PlaySE("snd_Container_Remove");
        SetButtonLock(false);
		// The save key is built from GD's current difficulty and container mode, not from this
		// button's stored type.
		SaveDataManager.GetInstance.SetUnlockMode(new GameData.KindOfGame(GD.difficult, GD.containerMode));
        yield return new WaitForSeconds(0.1f);
        // After the short wait, the rotation and scale changed by the tweens are reset to
        // identity.
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        yield return null;
        UpdateUI(false);
        UpdateUnlock();
        CheckRateUs();

        SaveDataManager.GetInstance.Save();

        GD.isRayLocked = false;
        GD.isUILocked = false;
    }
    #endregion
}
