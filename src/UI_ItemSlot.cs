/*
 * Item slot that shows an item's sprite and two localized labels, and pulses an alarm light while
 * BadItemAlarm has it turned on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemSlot : MessageBehaviour 
{
	[SerializeField]
	UnityEngine.UI.Image UI_Image;

	[SerializeField]
	Text UI_Text;

	[SerializeField]
	Text UI_Text2;

	[SerializeField]
	float Range = 5;

	[SerializeField]
	Light AlarmLight;

	[SerializeField]
	BGFX_sineRotate rotateEffect;

	[SerializeField]
	float t = 0;

    GameData GD;

	protected override void OnAwake ()
	{
        base.OnAwake();
        GD = GameData.GetInstance;
        UI_Image.enabled = false;
	}

	protected override void OnStart ()
	{
		StartCoroutine (Updates ());
	}

	public void SetItem (ItemType type, Sprite sprite) 
	{
        UI_Image.enabled = true;
        UI_Image.color = Color.white;

		if (sprite != null)
        {
			UI_Image.sprite = sprite;
		} else
        {
            // A null sprite leaves the Image enabled but fully transparent.
            UI_Image.color = new Color (1f, 1f, 1f, 0f);
		}
        
        UI_Text.text = GD.regionText.ModeTranslation(type, false);
        UI_Text2.text = GD.regionText.ModeTranslation(type, true);
	}

	public void BadItemAlarm(bool _onOff)
	{
		AlarmLight.enabled = _onOff;
	}

	System.Collections.IEnumerator Updates()
	{
		while(true)
		{
			if(AlarmLight.enabled)
			{
				t += 0.5f;
				// The range swings between 20 and 20 + 2 × Range, which is 20 to 30 for the
				// default of 5. t advances 0.5 per frame, so the pulse rate follows the frame
				// rate, and t keeps its phase while the light is off.
				AlarmLight.range = 20f + Mathf.Sin (t) * Range + Range;
			}
            
			yield return null;
		}
	}

}
