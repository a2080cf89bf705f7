/*
 * Fills a UI Text, or a TextMesh when no Text is present, with localized text picked by type and
 * textNum from the region text table. This happens each time the object is enabled after GameData
 * has initialized. For a Text it also swaps to font[1] while the language is Korean and back to
 * font[0] otherwise.
 */
using Quadavik.XmlData;
using UnityEngine;
using UnityEngine.UI;

public class TranslationText : MonoBehaviour
{
	[SerializeField]
	int textNum;
    [SerializeField]
    TextType type = TextType.None;

    GameData GD;
    Text text;
    TextMesh tMesh;

    bool isKorean = false;
    bool isMesh = false;

    void Awake()
    {
        GD = GameData.GetInstance;

        text = GetComponent<Text>();

        if (text == null)
        {
            tMesh = GetComponent<TextMesh>();
            isMesh = true;
        }
    }
		
	void OnEnable()
	{
        if (!GameData.GetInstance.isInit)
        {
            return;
        }

        CheckFont ();
		Translation ();
	}

    void CheckFont()
    {
        // isKorean remembers which font is assigned, so the font is only reassigned when the
        // language has changed since the last enable. TextMesh fonts are never touched.
        if(!isKorean)
        {
            if (GD.regionText.language.Equals(LANGUAGE.Korean))
            {
                isKorean = true;

                if (!isMesh)
                {
                    text.font = GameData.GetInstance.font[1];
                }
            }
        }

        if (isKorean)
        {
            if (!GD.regionText.language.Equals(LANGUAGE.Korean))
            {
                isKorean = false;

                if (!isMesh)
                {
                    text.font = GameData.GetInstance.font[0];
                }
            }
        }
    }

	void Translation ()
	{
        // TextType.None leaves whatever text is already shown.
        if (type.Equals(TextType.None))
        {
            return;
        }

        if (isMesh)
        {
            tMesh.text = GD.regionText.GetText(type, textNum);
        }
        else
        {
            text.text = GD.regionText.GetText(type, textNum);
        }
	}
}
