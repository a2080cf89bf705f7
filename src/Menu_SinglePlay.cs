/*
 * Mode selection screen for single play, where each button stands for one difficulty and container
 * mode, filled with difficulty as the outer loop and container mode as the inner one. FOpenMenu
 * selects the current mode's button, sets its own back button and passes UpdateUI and UpdateUnlock
 * to every mode button as callbacks.
 */
using Quadavik.XmlData;
using UnityEngine;

public class Menu_SinglePlay : MenuController {
    // Inspector
    public Menu_Stage menuStage;
    public UI_ContainerButton playButton;
    public GameObject backButton;

    // Inner Values
    bool isReturned;
    int maxCount = SystemValues.MAX_MODE_COUNT * 3;

    protected override void OnAwake() {
    }

    protected override void OnStart() {

    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
        MenuManager.GetInstance.selectedButton
            = Button(GameData.ModeIndex(GD.difficult, GD.containerMode)).gameObject;
        // Replaces the back button the base class set with the serialized one.
        MenuManager.GetInstance.backButton = backButton;

        GameData.KindOfGame mode = new GameData.KindOfGame();
        int count = 0;
        for (DIFFICULT i = DIFFICULT.EASY; i <= DIFFICULT.HARD; i++)
        {
            for (CONTAINERMODE j = CONTAINERMODE.BASIC; j <= CONTAINERMODE.ADVANCE; j++)
            {
                mode.Set(i, j);
                Button(count).GetComponent<UI_ModeButton>().InitModeData(UpdateUI, UpdateUnlock, mode);
                count++;
            }
        }

        UpdateUI(MenuManager.GetInstance.selectedButton.GetComponent<UI_ContainerButton>().IsLock);
        UpdateUnlock();
    }

    protected override void FCloseMenu()
    {
    }

    void UpdateUnlock()
    {
        GameData.KindOfGame mode = new GameData.KindOfGame();
        int count = 0;
        for (DIFFICULT i = DIFFICULT.EASY; i <= DIFFICULT.HARD; i++)
        {
            for (CONTAINERMODE j = CONTAINERMODE.BASIC; j <= CONTAINERMODE.ADVANCE; j++)
            {
                mode.Set(i, j);
                // Locks each mode the save data hasn't unlocked, passing GD.CanUnlock for that
                // mode as the second argument.
                Button(count).SetButtonLock(!SaveDataManager.GetInstance.GetUnlockMode(mode), GD.CanUnlock(mode));
                count++;
            }
        }
    }

    void UpdateUI(bool isLocked)
    {
        menuStage.UpdateUI();
        // Text id 93 shows while the selected mode is locked and 5 otherwise; the play button is
        // locked whenever GD.CanUnlock fails.
        playButton.SetButtonText(GD.regionText.GetText(TextType.Other, isLocked ? 93 : 5));
        playButton.SetButtonLock(!GD.CanUnlock(), true);
    }
}
