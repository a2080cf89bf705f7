using UnityEngine;
using System.Collections;

/// <summary>
/// The UI half of the tutorial, beside TutorialController. The instance is set in OnAwake.
/// Its character (segullModel, with StevenUI) opens the tutorial with lines 0..3, hands focus to the
/// seagull, and takes it back at the seagull's last waypoint for lines 10..15: using the item, erasing
/// a container, and the forced clear, after which it shows the Continue button.
/// </summary>
public class TutorialUI : TutorialSystem
{
    private static TutorialUI instance;

    [SerializeField]
    private GameObject continueButton;

    public static TutorialUI GetInstance
    {
        get { return instance; }
    }

    protected override void OnAwake()
    {
        instance = this;
        SwitchFocus(false);
    }

    private void Start()
    {
        StartCoroutine(Begin());
    }

    /// <summary>
    /// Waits a frame so the speech bubble has run its Start before the first line.
    /// </summary>
    IEnumerator Begin()
    {
        yield return null;
        SwitchFocus(true);
    }

    protected override void Next()
    {
        // One step counter for the whole tutorial; the seagull's part sits between steps 4 and 5.
        eventNum++;

        switch (eventNum)
        {
            case 0:
                ShowDialog(false, 0);
                break;
            case 1:
            case 2:
            case 3:
                ShowDialog(false);
                break;
            case 4:
                HideDialog();
                SwitchFocus(false);
                TutorialController.GetInstance.SwitchFocus(true);
                break;
            case 5:
                // Only the item button moves on from here.
                ShowDialog(true, 10);
                TutorialController.GetInstance.CheckUseItem(Next);
                break;
            case 6:
                ShowDialog(false);
                break;
            case 7:
                // Only an erased container moves on from here.
                ShowDialog(true);
                TutorialController.GetInstance.CheckErazeCon(Next);
                break;
            case 8:
                GC.ForceGameClear();
                ShowDialog(false);
                break;
            case 9:
            case 10:
                ShowDialog(false);
                break;
            case 11:
                HideDialog();
                continueButton.SetActive(true);
                break;
        }
    }
}
