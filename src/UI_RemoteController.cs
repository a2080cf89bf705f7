/*
 * Shows on-screen guides for remote buttons. Both guides start hidden. ShowRemoteGuideUITo turns
 * one on with a bell sound and a burst of 50 particles, and HideGuideUI turns both off.
 */
using UnityEngine;

public class UI_RemoteController : MonoBehaviour {

    public enum RemoteButton
    {
        Trigger = 0,
        Touchpad = 1,
        TouchpadPress = 2,
    }

    public GameObject Guide_Touchpad;
    public GameObject Guide_TouchpadPress;
    public ParticleSystem GuideParticle; 

    private GameData GD;

	void Awake () 
    {
        GD = GameData.GetInstance;
    }

    void Start()
    {
        HideGuideUI();
    }

    public void ShowRemoteGuideUITo(RemoteButton _button)
    {
        print("ShowRemoteGuideUITo : " + _button);
        // Trigger has no case, so it shows no guide, plays no sound and emits no particles.
        switch (_button)
        {
            case RemoteButton.Touchpad:
                Guide_Touchpad.SetActive(true);
                // The sound plays at the particle system's position, not at the guide's.
                GD.audio.PlaySE("bell_pause", GuideParticle.transform.position, 1.0f);
                GuideParticle.Emit(50);
                break;
            case RemoteButton.TouchpadPress:
                Guide_TouchpadPress.SetActive(true);
                GD.audio.PlaySE("bell_pause", GuideParticle.transform.position, 1.0f);
                GuideParticle.Emit(50);
                break;

        }
    }

    public void HideGuideUI()
    {
        Guide_Touchpad.SetActive(false);
        Guide_TouchpadPress.SetActive(false);
    }
}
