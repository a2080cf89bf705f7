/*
 * Listens for "ItemTimerChange" float messages and writes each value into the fill amount of its
 * own Image, which Unity clamps to the range 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemTimer : MessageBehaviour
{
    Image UI_TimerImage;

    string EventToListen = "ItemTimerChange";

    protected override void OnStart ()
    {
        UI_TimerImage = GetComponent<Image> ();
        // The handler is looked up by its name string.
        Messenger.RegisterListener (new Listener (EventToListen, gameObject, "HandleItemTimerMessage"));
    }

    void HandleItemTimerMessage (FloatChangeMessage m)
    {
        UI_TimerImage.fillAmount = m.ChangedFloat;
    }
}
