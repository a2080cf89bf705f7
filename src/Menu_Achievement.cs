/*
 * Shows the achievement grid and a detail panel for the selected achievement. OnStart binds each
 * grid button, by its index, to one achievement and to ChangeAchievement. ChangeAchievement fills
 * the panel from AchievementAR's icon, condition and unlock state, and MoveLR moves the selection
 * within a row of eight.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Achievement : MenuController
{
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Image imgProgress;
    [SerializeField]
    private Text textTitle;
    [SerializeField]
    private Text textDescription;
    [SerializeField]
    private Text texReward;
    [SerializeField]
    private Text texFillbar;

    private ACHIEVEMENT keys;
    private const int MAX_HORIZONTAL = 8;

    protected override void OnStart()
    {
        for (ACHIEVEMENT key = ACHIEVEMENT.CargoOperator; key < ACHIEVEMENT.Count; key++)
        {
            // The button index equals the achievement value, so the grid order must follow the
            // ACHIEVEMENT enum.
            Button((int)key).GetComponent<UI_ModeAchievement>().InitAchieveData(key, ChangeAchievement);
        }

        ChangeAchievement(ACHIEVEMENT.CargoOperator);
    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
    }

    private void ChangeAchievement(ACHIEVEMENT key)
    {
        imgIcon.sprite = GD.achievement.GetIcon(key);
        textTitle.text = GD.regionText.ModeTranslation(key, false);
        textDescription.text = GD.regionText.ModeTranslation(key, true);

        int progress, value, reward;
        GD.achievement.GetCondition(key, out progress, out value, out reward);
        if (!GD.achievement.IsUnlocked(key))
        {
            // A locked achievement shows its fraction, e.g. 12 of 20 gives 0.6 fill and "12/20";
            // an unlocked one shows a full bar and Clear.
            imgProgress.fillAmount = (float)progress / value;
            texFillbar.text = string.Format("{0}/{1}", progress, value);
        }
        else
        {
            imgProgress.fillAmount = 1f;
            texFillbar.text = "Clear";
        }
        texReward.text = reward.ToString();
    }

    public void MoveLR(bool isLeft, bool isOnPress = true)
    {
        int number = currentButtonNum;
        // Column in a row of 8: left stops at column 0 and right at column 7. For example, button
        // 9 is in column 1 and can move to 8, while button 15 is in column 7 and cannot move
        // right.
        int horizon = number % MAX_HORIZONTAL;
        if (isLeft && horizon > 0)
        {
            MenuManager.GetInstance.selectedButton = Button(number - 1).gameObject;
        }
        else if (!isLeft && horizon < (MAX_HORIZONTAL - 1))
        {
            MenuManager.GetInstance.selectedButton = Button(number + 1).gameObject;
        }
    }
}
