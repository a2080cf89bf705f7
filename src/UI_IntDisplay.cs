/*
 * Shows the integer from each IntChangeMessage named by EventToListen in the child "UI_Text". On
 * every change it also bursts fifty particles from a child ParticleSystem, if one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_IntDisplay : MessageBehaviour 
{
	public Text UI_Text;

	public string EventToListen;

	protected override void OnStart()
	{
		// This replaces any inspector assignment of UI_Text.
		UI_Text = transform.Find ("UI_Text").GetComponent<Text> ();
		// The handler is registered by its name string, so the string must match the method name.
		Messenger.RegisterListener (new Listener(EventToListen, gameObject,"HandleIntChangeMessage"));
	}

	void Update()
	{

	}

	void HandleIntChangeMessage(IntChangeMessage e)
	{
		UI_Text.text = e.ChangedInt.ToString ();
		ChangeEffect ();
	}

    public void SetText(string _text)
    {
        UI_Text.text = _text;
        ChangeEffect();
    }

    public void ChangeEffect()
    {
		ParticleSystem particle = GetComponentInChildren<ParticleSystem> ();

		if (particle != null)
			particle.Emit (50);
    }
}
