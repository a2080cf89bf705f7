/*
 * Shows gamepad guide objects. All four are hidden at start. ShowGuideUI activates the guide for
 * the given button and plays a bell sound at its position, and HideGuideUI hides them all.
 */
using UnityEngine;

public class UI_XboxController : MonoBehaviour 
{
    public enum GamePadButton
    {
        ITEM = 0,
        LStick = 1,
        RT = 2,
        RB = 3,
    }

    public GameObject Guide_X;
    public GameObject Guide_LS;
    public GameObject Guide_RT;
    public GameObject Guide_RB;

    public ParticleSystem GuideParticle;

    private GameData GD;
    
    void Start()
    {
        // GD is fetched here in Start, so ShowGuideUI needs Start to have run first.
        GD = GameData.GetInstance;
        HideGuideUI();
    }

    public void ShowGuideUI(GamePadButton _button)
    {
        switch (_button)
        {
            case GamePadButton.ITEM:
                Guide_X.SetActive(true);
                GD.audio.PlaySE("bell_pause", Guide_X.transform.position, 1.0f);
                break;

            case GamePadButton.LStick:
                Guide_LS.SetActive(true);
                GD.audio.PlaySE("bell_pause", Guide_LS.transform.position, 1.0f);
                break;

            case GamePadButton.RT:
                Guide_RT.SetActive(true);
                GD.audio.PlaySE("bell_pause", Guide_RT.transform.position, 1.0f);
                break;
            case GamePadButton.RB:
                Guide_RB.SetActive(true);
                GD.audio.PlaySE("bell_pause", Guide_RB.transform.position, 1.0f);
                break;
        }
        // The 50-particle burst sits outside the switch, so it plays on every call, even for a
        // value that matches no case.
        GuideParticle.Emit(50);
    }

    public void HideGuideUI()
    {
        Guide_X.SetActive(false);
        Guide_LS.SetActive(false);
        Guide_RT.SetActive(false);
        Guide_RB.SetActive(false);
    }


}
