/*
 * Switches a street lamp between an off material (lampMat[0]) and an on material (lampMat[1]), and
 * shows or hides its two light renderers to match. Once EnableDynamicDestruction has run,
 * TurnLight returns early, so the lamp stays dark.
 */
using UnityEngine;

public class StreetLamp : MonoBehaviour
{
    public Material[] lampMat;

    public MeshRenderer renderer_lamp;
    public MeshRenderer renderer_light1;
    public MeshRenderer renderer_light2;

    public bool isOn;
    public bool toggleBool;
    bool isDestroyed;


    public void TurnLight(bool _isOn)
    {
        if(isDestroyed)
        {
            return;
        }

        isOn = _isOn;

        if (_isOn)
        {
            renderer_lamp.material = lampMat[1];
        }
        else
        {
            renderer_lamp.material = lampMat[0];
        }

        renderer_light1.enabled = _isOn;
        renderer_light2.enabled = _isOn;
    }

    public void ToggleLight()
    {
        isOn = !isOn;
        TurnLight(isOn);
    }

    void EnableDynamicDestruction()
    {
        renderer_light1.gameObject.SetActive(false);
        renderer_light2.gameObject.SetActive(false);
        // TurnLight must run before isDestroyed is set, or its early return would skip switching
        // the lamp off.
        TurnLight(false);

        isDestroyed = true;
    }
}
