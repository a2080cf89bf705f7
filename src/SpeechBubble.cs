/*
 * Shows tutorial lines in a bubble that follows the seagull, popping in with a sound and shrinking
 * away on hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour
{
    public Text UI_Text;

    public Transform Seagull;

    private GameData GD;

	// Use this for initialization
	void Start ()
    {
        HideDialog();
        this.GD = GameData.GetInstance;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Keeps the bubble 2 units above the seagull each frame.
        this.transform.position = new Vector3(Seagull.position.x, Seagull.position.y + 2f, Seagull.position.z);
	}

    public void ShowDialog(string _text)
    {
        UI_Text.text = _text;

        // Each new line starts from near-zero scale and grows over 0.5 seconds.
        this.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easeType", iTween.EaseType.easeOutCirc));

        // Each talk sound has an even chance.
        if (Random.value < 0.5f)
        {
            GD.audio.PlaySE("snd_SeagullTalk1");
        }
        else
        {
            GD.audio.PlaySE("snd_SeagullTalk2");
        }
    }

    public void HideDialog()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.5f, "easeType", iTween.EaseType.easeOutCirc));
    }
}
