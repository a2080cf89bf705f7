/*
 * Floating score text. It shows "+score", rises 5 units over one second, fades its alpha from 1 to
 * 0 over the next second, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_ScorePopup : MonoBehaviour 
{
    public Text UI_Text;

    public void SetScorePopup(float _score)
    {
        StartCoroutine(ScorePopupProcess(_score));
    }

    private IEnumerator ScorePopupProcess(float _score)
    {
        UI_Text.text = "+" + _score.ToString();

        iTween.MoveBy(this.gameObject, iTween.Hash("amount", new Vector3(0.0f, 5.0f, 0.0f), "time", 1.0f));
        
        yield return new WaitForSeconds(1.0f);
        
        // iTween calls SetAlpha on every update with the interpolated value, and the one-second
        // wait below matches the fade time.
        iTween.ValueTo( this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1.0f, "onupdate", "SetAlpha") );

        yield return new WaitForSeconds(1.0f);

        Destroy(gameObject);
    }

    void SetAlpha(float _value)
    {
        UI_Text.color = new Color(UI_Text.color.r, UI_Text.color.g, UI_Text.color.b, _value);
    }

}
