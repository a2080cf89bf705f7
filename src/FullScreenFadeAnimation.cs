/*
 * Fades the screen to or from black by tweening the alpha of the first SpriteRenderer found under
 * the main camera, with iTween invoking SetScreenBlackAlpha by name each update. The object
 * survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FullScreenFadeAnimation : MonoBehaviour {

	private SpriteRenderer BlackFadeSprite;
	
	private void Awake() {
		DontDestroyOnLoad(gameObject);

		BlackFadeSprite = Camera.main.GetComponentInChildren<SpriteRenderer>();
	}
	
	public void FadeIn(float time) {
		StartCoroutine(FadeInProcess(time));
	}

	IEnumerator FadeInProcess(float time) {
		SetScreenOverlayColor(new Color(0,0,0,1));;

		// iTween calls SetScreenBlackAlpha by its string name, so renaming that method stops the
		// fade without a compile error.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", time, "onupdate", "SetScreenBlackAlpha"));
		yield return null;
	}

	public void FadeOut(float time, bool fadeAudio = true) {
		SetScreenOverlayColor(new Color(0,0,0,0));;

		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", time, "onupdate", "SetScreenBlackAlpha"));

	}
	
	
	public void SetScreenBlackAlpha(float value) {
		// The sprite is looked up again on every call because Camera.main may be a different
		// camera after a scene load. If none is found, that update does nothing.
		BlackFadeSprite = Camera.main.GetComponentInChildren<SpriteRenderer>();
		if (BlackFadeSprite != null) {
			BlackFadeSprite.color = new Color(0,0,0,value);
		}
	}

	public void SetScreenOverlayColor(Color cColor) {
		BlackFadeSprite = Camera.main.GetComponentInChildren<SpriteRenderer>();
		if (BlackFadeSprite != null) {
			BlackFadeSprite.color = cColor;
		}
	}

	public void SetBGMVolume(float value) {
		
	}
}
