/*
 * Drives the menu where the container mode and difficulty are picked with left and right input.
 * Opening it redraws every button's arrows and labels, and each change GameData accepts redraws
 * the button it affects. Every redraw also refreshes the linked stage menu.
 */
using UnityEngine;

public class Menu_Multiplayer : MenuController
{
    [SerializeField]
    private Menu_Stage menuStage;
    [SerializeField]
    private GameObject[] gameModes;

    /// <summary>
    /// The values double as button indices for Button(int), so their order must match the button
    /// layout.
    /// </summary>
    private enum BUTTON : int
    {
        Play,
        Container,
        Mode,
        Back,
        Count
    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
        for (BUTTON type = 0; type < BUTTON.Count; type++)
        {
            UpdateUI(type);
        }

        Button(0).OnDeselect();
    }

    protected override void FCloseMenu()
    {
        base.FCloseMenu();
    }

    private void UpdateUI(BUTTON type)
    {
        int min = 0;
        int max = 0;
        int index = 0;

        switch (type)
        {
            // The arrow range for container mode runs from 0 to ADVANCE.
            case BUTTON.Container:
                Button((int)type).SetButtonText(GD.regionText.ModeTranslation(GD.containerMode));
                min = 0;
                max = (int)CONTAINERMODE.ADVANCE;
                index = (int)GD.containerMode;
                break;
            case BUTTON.Mode:
                // Only the object matching the current difficulty stays active, since gameModes is
                // indexed by difficulty.
                for (int i = 0; i < gameModes.Length; i++)
                {
                    gameModes[i].SetActive(i == (int)GD.difficult);
                }
                min = 0;
                max = (int)DIFFICULT.HARD;
                index = (int)GD.difficult;
                break;
        }
        // Play and Back keep a range of 0 to 0 with index 0.
        SetArrow((int)type, index, min, max);

        // Runs on every redraw, so opening the menu refreshes the stage menu once per button.
        menuStage.UpdateUI();
    }

    public override void InputLR(string buttonName, bool isLeft)
    {
        // Dispatches on the pressed button's name, and redraws only when GameData's Next call
        // returns true.
        switch (buttonName)
        {
            case "Button_Container":
                Button((int)BUTTON.Container).OnPressSide(isLeft);
                if (GD.NextContainerMode(isLeft))
                    UpdateUI(BUTTON.Container);
                break;
            case "Button_Mode":
                Button((int)BUTTON.Mode).OnPressSide(isLeft);
                if (GD.NextGameMode(isLeft))
                    UpdateUI(BUTTON.Mode);
                break;
        }
    }
}
