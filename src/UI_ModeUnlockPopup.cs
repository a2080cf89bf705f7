/*
 * Popup for a mode unlock. At start it reads the unlock flags and hides the lock image of each
 * mode that is already open. SetModeUnlockPopup writes the given name into both mode labels and
 * records the score. HidePopup slides the object down to y = -10 over one second and then destroys
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_ModeUnlockPopup : MonoBehaviour
{
    [SerializeField]
    private Text UIText_ContainerMode;
    [SerializeField]
    private Text Mask2_ContainerMode;
    [SerializeField]
    private ParticleSystem fireworksParticle;
    [SerializeField]
    private Image UI_ScoreIndicator;
    [SerializeField]
    private GameObject Mask1;
    [SerializeField]
    private GameObject Mask2;
    [SerializeField]
    private GameObject Mask2_Container;
    [SerializeField]
    private GameObject Mask2_ColorContainers;
    [SerializeField]
    private GameObject Mask1_ContainerMode = null;
    [SerializeField]
    private GameObject[] LockImages;


    private GameData GD;
    private float Score;

    private bool isWaitingForInput;
    
    private bool isMode1Unlocked;
    private bool isMode2Unlocked;
    private bool isMode3Unlocked;

    void Awake()
    {
        GD = GameData.GetInstance;
    }

    void Start()
    {
        if (GD.isTutorial)
            return;

		SaveDataManager saveData = SaveDataManager.GetInstance;

		// Starts at 1, so the first lock image stays visible when the container mode is MIXED.
		// Otherwise it reads the unlock entry for the next container mode at the same difficulty.
		int mode1 = 1;
		if (GD.containerMode != CONTAINERMODE.MIXED)
			mode1 = saveData.GetDataToValue<int>(Quadavik.SaveSystem.UserData.DATATYPE.Unlock, GD.difficult, GD.containerMode + 1);

		// In both checks below, a stored value of 0 marks the mode as unlocked.
		int mode2 = saveData.GetDataToValue<int>(Quadavik.SaveSystem.UserData.DATATYPE.Unlock, GD.difficult, GD.containerMode);

		if (mode1.Equals(0))
		{
			isMode1Unlocked = true;
			LockImages[0].SetActive(false);
		}

		if (mode2.Equals(0))
		{
			isMode2Unlocked = true;
			LockImages[1].SetActive(false);
		}

        // The third lock follows an achievement check instead of save data.
        isMode3Unlocked = GD.achievement.IsUnlockToClear();
        print("isMode3UnlockedisMode3UnlockedisMode3Unlocked : " + isMode3Unlocked);
        if (isMode3Unlocked)
        {
            LockImages[2].SetActive(false);
        }
    }

    void Update()
    {
        if (isWaitingForInput)
        {
        }
    }

    public void SetModeUnlockPopup(float _score, string _modeName)
    {
        Score = _score;
        UIText_ContainerMode.text = _modeName;
        Mask2_ContainerMode.text = _modeName;
        // An empty name hides the label object in the first mask.
        if (_modeName == string.Empty)
        {
            Mask1_ContainerMode.SetActive(false);
        }
        StartCoroutine(ShowPopup());
    }

    private IEnumerator ShowPopup()
    {
        yield return null;
    }

    private IEnumerator HidePopup()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(transform.position.x, -10, transform.position.z), "time", 1.0f));
        
        yield return new WaitForSeconds(1.0f);

        Destroy(gameObject);
    }
}
