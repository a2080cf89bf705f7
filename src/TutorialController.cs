/*
 * Drives the scripted tutorial steps. Each waypoint raises pointNum, and each Next call advances
 * eventNum within it, choosing what the seagull says, which tower box it colours and how the step
 * ends. A step ends either on a tap handled by the base class or, for action steps, when a
 * coroutine sees its condition, such as the highlighted box dropping, and calls Next itself. The
 * running check is tracked by name so it can restart after re-enabling.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : TutorialSystem
{
    /// <summary>
    /// Set in OnAwake, so the last awakened instance is the one returned.
    /// </summary>
    private static TutorialController instance;

    /// <summary>
    /// CheckItem raises this and then waits for other code to set it back to false.
    /// </summary>
    public bool canUseItem;

    /// <summary>
    /// Boxes still to drop before CheckContainer or CheckEraze finishes; each sets it to 1 and
    /// DropBox lowers it.
    /// </summary>
    private int boxCount;

    /// <summary>
    /// This holds the name of the running check coroutine, so it can be stopped on disable and
    /// restarted on enable with the argument it was started with (ienumeratorValue). Restarting
    /// runs it from the top; for example, WaitAndNext waits its full time again.
    /// </summary>
    private string ienumerator = string.Empty;
    /// <summary>
    /// Holds a boxed float for WaitAndNext, the callback for CheckItem and CheckEraze, and null for
    /// the other checks.
    /// </summary>
    private object ienumeratorValue;

    public static TutorialController GetInstance
    {
        get { return instance; }
    }

    protected override void OnAwake()
    {
        instance = this;
        canUseItem = false;
        SwitchFocus(false);
    }

    protected override void Next()
    {
        // Incremented first, so the first call after a waypoint (which resets eventNum to -1) runs
        // event 0.
        eventNum++;

        switch (pointNum)
        {
            // Reached only when focus turns on before any waypoint is entered; it starts the
            // seagull along its path.
            case -1:
                SeagullSplineMove.StartMove();
                break;
            case 0:
                if (eventNum == 0)
                {
                    PlayAni(ANI.Fly);
                    // The 4 sets the dialog index directly, and later ShowDialog calls continue
                    // from 5.
                    ShowDialog(true,4);
                    ShowContainer(ColorType.Green, 6, 2, false);  //보라6층 두번째 상자 색 그린
                }
                else if (eventNum == 1)
                {
                    PlayAni(ANI.Fly);
                    ShowDialog(true);
                    // This is an action step, so taps are ignored; the wait calls Next after 1.5
                    // seconds to reach the fly-away event.
                    StartCoroutine(WaitAndNext(1.5f));
                }
                else
                {
                    PlayAni(ANI.Glide);
                    HideDialog();
                    Fly();
                }
                break;
            case 1:
                if (eventNum == 0)
                {
                    PlayAni(ANI.Fly);
                    ShowDialog(true);
                    ShowContainer(ColorType.Green, 2, 2, false); //2층 초록
                }
                else if (eventNum == 1)
                {
                    ShowDialog(false);
                }
                else if (eventNum == 2)
                {
                    ShowDialog(false);
                }
                else
                {
                    HideDialog();
                    Fly();
                }
                break;
            case 2:
                if (eventNum == 0)
                {
                    PlayAni(ANI.Fly);
                    ShowDialog(true);
                    ShowContainer(ColorType.Green, 5, 1, true);//보라 5층 맨앞
                }
                else
                {
                    HideDialog();
                    Fly();
                }
                break;
            case 3:
                // After the last waypoint, focus passes from the seagull to the tutorial UI.
                SwitchFocus(false);
                TutorialUI.GetInstance.SwitchFocus(true);
                break;
        }
    }

    public void DropBox()
    {
        // Drops only count while an action dialog is showing.
        if (isAction)
            boxCount--;
    }

    protected override void OnEnable()
    {
        if(!string.IsNullOrEmpty(ienumerator))
        {
            Debug.Log("Tutorial OnEnable");
            StartCoroutine(ienumerator, ienumeratorValue);
        }
        base.OnEnable();
    }

    private void OnDisable()
    {
        if (!string.IsNullOrEmpty(ienumerator))
        {
            Debug.Log("Tutorial OnDisable");
            StopCoroutine(ienumerator);
        }
    }

    IEnumerator WaitAndNext(float time)
    {
        ienumerator = "WaitAndNext";
        ienumeratorValue = time;
        yield return new WaitForSeconds(time);
        ienumerator = string.Empty;
        Next();
    }

    IEnumerator CheckContainerSelect()
    {
        ienumerator = "CheckContainerSelect";
        ienumeratorValue = null;
        while (true)
        {
            if(GC.selectedContainer != null && GC.selectedContainer.colorType == ColorType.Green)
            {
                break;
            }
            yield return null;
        }
        ienumerator = string.Empty;
        Next();
    }

    IEnumerator CheckContainer()
    {
        ienumerator = "CheckContainer";
        ienumeratorValue = null;
        while (boxCount > 0)
        {
            yield return null;
        }
        ienumerator = string.Empty;
        Next();
    }

    private void ShowContainer(ColorType color, int floor, int line, bool hasItem)
    {
        // Floor and line are 1-based, so 0 for either shows nothing and starts no check.
        if (floor.Equals(0) || line.Equals(0)) return;
        GC.zone.AppearBox(color, floor, line, hasItem);
        GC.SetNextContainer(color);
        boxCount = 1;
        // The step ends when DropBox brings boxCount to 0, and CheckContainer then calls Next.
        StartCoroutine(CheckContainer());
    }

    public void CheckUseItem(System.Action callback)
    {
        StartCoroutine(CheckItem(callback));
    }

    IEnumerator CheckItem(System.Action callback)
    {
        ienumerator = "CheckItem";
        ienumeratorValue = callback;
        canUseItem = true;
        // The callback runs on the first frame that canUseItem is seen false.
        while (canUseItem)
        {
            yield return null;
        }
        ienumerator = string.Empty;
        callback();
    }

    public void CheckErazeCon(System.Action callback)
    {
        boxCount = 1;
        StartCoroutine(CheckEraze(callback));
    }

    IEnumerator CheckEraze(System.Action callback)
    {
        ienumerator = "CheckEraze";
        ienumeratorValue = callback;
        while (boxCount > 0)
        {
            yield return null;
        }
        ienumerator = string.Empty;
        callback();
    }
}
