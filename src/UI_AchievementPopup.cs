/*
 * Shows one achievement popup. SetAchievePopup fills in the localized description and the icon.
 * After 0.5 seconds, any button press slides the popup down to y = -10 and destroys it. Awake must
 * have cached GameData before SetAchievePopup is called.
 */
using UnityEngine;
using Quadavik.Controller;

public class UI_AchievementPopup : MonoBehaviour
{
    UnityEngine.UI.Text UIText_Title;
    [SerializeField]
	UnityEngine.UI.Text UIText_Content;
    [SerializeField]
	UnityEngine.UI.Text UIText_anyKey;
    [SerializeField]
	UnityEngine.UI.Image UI_AchievementImage;
    [SerializeField]
	ParticleSystem fireworksParticle;
    [SerializeField]
    Sprite[] Sprite_Achievements;

    bool isWaittingForInput = false;
    ACHIEVEMENT key;

    GameData GD;
    CustomController control;

    public void SetAchievePopup(ACHIEVEMENT key)
    {
        this.key = key;

        UIText_Content.text = GD.regionText.ModeTranslation(key, false);
		// The enum value is used directly as an index, so Sprite_Achievements must be ordered like
		// ACHIEVEMENT.
		UI_AchievementImage.sprite = Sprite_Achievements[(int)key];

        StartCoroutine(_ShowPopup());
    }

    void Awake ()
    {
        GD = GameData.GetInstance;
        control = CustomController.GetInstance;
    }

    void Update ()
    {
        if (isWaittingForInput) 
        {
            if (control.WasPressed(CButton.Any))
            {
                StopCoroutine(_ShowPopup());
                StartCoroutine(_HidePopup());
                // Clearing the flag means later presses cannot start a second hide.
                isWaittingForInput = false;
            }
        }
    }

    System.Collections.IEnumerator _ShowPopup()
    {
        yield return new WaitForSeconds(0.5f);
        isWaittingForInput = true;
    }

    System.Collections.IEnumerator _HidePopup()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", 
                                               new Vector3(transform.position.x, -10f, transform.position.z), "time", 
                                               1f));
        // The object is destroyed half a second into the one-second move.
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
