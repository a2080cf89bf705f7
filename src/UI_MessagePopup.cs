/*
 * Shows a message popup with a title and content. After 0.3 seconds a skippable popup closes on
 * any button press, while HidePopup can close any popup from code. Hiding slides the popup down to
 * y = -10 and destroys it after 0.5 seconds, and isHiding lets this happen only once.
 */
using System.Collections.Generic;
using UnityEngine;
using Quadavik.Controller;

public class UI_MessagePopup : MonoBehaviour
{
    public UnityEngine.UI.Text UIText_Title;
    public UnityEngine.UI.Text UIText_Content;

    bool isWaitingForInput = false;
    GameData GD;
    CustomController control;
    public string SoundToPlay = string.Empty;
    bool isHiding = false;

    bool isSkippable = true;

    /// <summary>
    /// Expects at least four arguments: title, content (both read via ToString), a boxed bool for
    /// skippable and a string sound name. Other types make the casts throw.
    /// </summary>
    public void SetMessagePopup(params object[] _parms)
    {
        UIText_Title.text = _parms[0].ToString();
        UIText_Content.text = _parms[1].ToString();
        isSkippable = (bool)_parms[2];
        SoundToPlay = (string)_parms[3];

        StartCoroutine(_ShowPopup());
    }

    void Awake()
    {
        GD = GameData.GetInstance;
        control = CustomController.GetInstance;
    }

    void Update()
    {
        if (isSkippable && isWaitingForInput)
        {
            if (control.WasPressed(CButton.Any))
            {
                HidePopup();
            }
        }
    }

    public void HidePopup()
    {
        if (!isHiding)
        {
            StopCoroutine(_ShowPopup());
            StartCoroutine(_HidePopup());
            isWaitingForInput = false;
            isHiding = true;
        }
    }

    System.Collections.IEnumerator _ShowPopup()
    {
        yield return new WaitForSeconds(0.3f);
        isWaitingForInput = true;
    }

    System.Collections.IEnumerator _HidePopup()
    {
        isHiding = true;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.position.x, -10f, transform.position.z), "time", 1f));

        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }
}
