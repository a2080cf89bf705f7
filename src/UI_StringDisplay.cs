/*
 * Displays the value of each message for the event named in EventToListen, and also accepts text
 * set directly. HandleMessage is virtual so subclasses can change how messages are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StringDisplay : MessageBehaviour
{
    public Text UI_Text;
    public string EventToListen;

    protected override void OnAwake()
    {
        Messenger.RegisterListener(new Listener(EventToListen, gameObject, "HandleMessage"));
    }

    protected virtual void HandleMessage(StandardMessage e)
    {
        UI_Text.text = e.MessageValue.ToString();
    }

    public void SetText(string _text)
    {
        UI_Text.text = _text;
    }
}
