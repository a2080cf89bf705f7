/*
 * Shows the value of each message for the event named in EventToListen. The value goes into a
 * child text called UI_Text, and the listener is registered at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_NextTarget : MessageBehaviour
{


    private Text UI_Text;
    public string EventToListen;

    protected override void OnStart()
    {
        print("[UI_StringDisplay] OnStart");
        UI_Text = transform.Find("UI_Text").GetComponent<Text>();
        Messenger.RegisterListener(new Listener(EventToListen, gameObject, "HandleMessage"));
    }

    void Update()
    {
    }

    void HandleMessage(StandardMessage e)
    {
        UI_Text.text = e.MessageValue.ToString();
    }
}
