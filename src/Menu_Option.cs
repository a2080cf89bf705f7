/*
 * Option screen for music and effect volume, graphics level and language. Each BUTTON value is an
 * index into the inherited containerButtons, so the inspector order must match, and Back is the
 * last entry, which the base class uses as the back button. UpdateUI reads the current setting for
 * one row and draws its arrows through SetArrow; InputLR applies an arrow tap to the setting and
 * then redraws that row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Menu_Option : MenuController
{
    private enum BUTTON
    {
        BGM = 0,
        SE = 1,
        Graphic = 2,
        Language = 3,
        Back = 4,
        /// <summary>
        /// Count only bounds the loops over every row.
        /// </summary>
        Count = 5
    }



    [SerializeField] Slider volumeBGM;
    [SerializeField] Slider volumeSE;
    [SerializeField] GameObject Panel_Credit;

    GameObject parentMenu;




    protected override void OnAwake()
    {
        base.OnAwake();
        parentMenu = transform.GetChild(0).gameObject;
    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
        for (BUTTON a = BUTTON.BGM; a< BUTTON.Count; a++)
        {
            UpdateUI(a);
        }
        Button(0).OnDeselect();
    }
    protected override void FCloseMenu()
    {
        base.FCloseMenu();
        // Saving waits until MenuManager.StartMenu has run, so the hide pass in MenuManager.Start
        // doesn't save.
        if (MenuManager.GetInstance.isStart)
        {
            SaveDataManager.GetInstance.Save();
        }
    }

    private void UpdateUI(BUTTON button)
    {
        int min = 0;
        int max = 0;
        int index = 0;
        switch (button)
        {
            case BUTTON.BGM:
                volumeBGM.value = GD.audio.volumeBGM;
                min = 0;
                max = 10;
                // Volumes map to steps 0 to 10 by truncation: 0.5 gives 5 and both arrows, and 1
                // gives 10 and only the left arrow.
                index = (int)(GD.audio.volumeBGM * 10f);
                break;
            case BUTTON.SE:
                volumeSE.value = GD.audio.volumeSE;
                min = 0;
                max = 10;
                index = (int)(GD.audio.volumeSE * 10f);
                break;
            case BUTTON.Graphic:
                min = 0;
                max = 2;
                index = GD.graphic;
                // Graphic levels 0 to 2 select text ids 96 to 98.
                Button((int)BUTTON.Graphic).SetButtonText(
                    GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 96 + index));
                break;
            
            case BUTTON.Language:
                min = 0;
                max = GD.regionText.maxIndex;
                index = GD.regionText.currentIndex;
                Button((int)BUTTON.Language).SetButtonText(GD.regionText.ModeTranslation(GD.regionText.language));
                break;
        }
        // The Back row leaves min, max and index at 0, so its arrow text is cleared.
        SetArrow((int)button, index, min, max);
    }

    
    public override void InputLR(string buttonName, bool isLeft)
    {
        switch (buttonName)
        {
            case "Button_Language":
                // When NextLanguage returns false, only the side-press feedback plays and nothing
                // is redrawn.
                if (GD.regionText.NextLanguage(isLeft))
                {
                    UpdateUI(BUTTON.Language);
                    StartCoroutine(OnOff(isLeft));
                }
                else
                {
                    Button((int)BUTTON.Language).OnPressSide(isLeft);
                }
                break;
            case "Button_BGMVolume":
                // The second argument is true for the right arrow.
                GD.audio.ChangeVolume(true, !isLeft);
                Button((int)BUTTON.BGM).OnPressSide(isLeft);
                UpdateUI(BUTTON.BGM);
                break;
            case "Button_SEVolume":
                GD.audio.ChangeVolume(false, !isLeft);
                Button((int)BUTTON.SE).OnPressSide(isLeft);
                UpdateUI(BUTTON.SE);
                break;
            case "Button_Graphic":
                GD.ChangeGraphic(!isLeft);
                Button((int)BUTTON.Graphic).OnPressSide(isLeft);
                UpdateUI(BUTTON.Graphic);
                break;
        }
    }

    public void OnRestorePurchase()
    {
        UnityIapHelper.GetInstance.RestorePurchase();
    }

    IEnumerator OnOff(bool isLeft)
    {
        GameObject mainUI = MainUIManager.GetInstance.gameObject;
        // Turning the main UI and this menu off for one frame and on again makes their OnEnable
        // handlers run once more after the language change, before every row is redrawn.
        mainUI.SetActive(false);
        parentMenu.SetActive(false);

        yield return new WaitForEndOfFrame();

        mainUI.SetActive(true);
        parentMenu.SetActive(true);

        for (BUTTON a = BUTTON.BGM; a < BUTTON.Count; a++)
        {
            UpdateUI(a);
        }
        Button((int)BUTTON.Language).OnPressSide(isLeft);
        yield return null;
    }
}
