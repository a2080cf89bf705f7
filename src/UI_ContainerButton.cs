/*
 * Drives a 3D menu button built from named children. Awake finds the selection and lock images,
 * plus optional arrow and label texts, then calls the virtual OnAwake, whose base version loads
 * the normal and darkened container materials and sets the button deselected and unlocked.
 * Selecting pulls the button forward to z = -5. Submitting an unlocked button plays a push-back
 * animation in the MAIN AR state and then sends a "SelectMenu" message carrying the GameObject's
 * name. GD.isRayLocked and GD.isUILocked stay set for the whole submit animation, and a submit
 * while isRayLocked is set is ignored.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;

public class UI_ContainerButton : MonoBehaviour
{
	UnityEngine.UI.Text UI_Text;
	Text texUiArrow;
	UnityEngine.UI.Image UI_Selection;
	UnityEngine.UI.Image UI_LockImage;
	MeshRenderer meshContainer;
	protected Material matOriginal;
	protected Material matLocked;

	Vector3 vecOriginal;
	Vector3 vecSelected;
	Transform myTransform;

	protected GameData GD;

	GameObject[] objColors;
	System.Collections.Generic.List<Renderer[]> renColors;

	protected bool m_bIsLocked = false;
	public bool IsLock { get { return m_bIsLocked; } }

	protected bool isArrow = false;

	void Awake ()
	{
		GD = GameData.GetInstance;

		myTransform = transform;

		// The UI_Selection and UI_Lock children are required: Find returns null without them, and
		// the chained call throws.
		UI_Selection = myTransform.Find ("UI_Selection").GetComponentInChildren<UnityEngine.UI.Image> ();
		UI_LockImage = myTransform.Find ("UI_Lock").GetComponentInChildren<UnityEngine.UI.Image> ();

		vecOriginal = myTransform.localPosition;
		vecSelected = new Vector3 (vecOriginal.x, vecOriginal.y, -5f);

		if(myTransform.Find("UI_Arrows") != null)
		{
			texUiArrow = myTransform.Find ("UI_Arrows").GetComponent<Text> ();
			isArrow = true;
		}

		if(myTransform.Find("UI_Text") != null)
		{
			UI_Text = myTransform.Find ("UI_Text").GetComponent<UnityEngine.UI.Text> ();
		}
		OnAwake ();
	}

	/// <summary>
	/// A subclass that overrides this without calling base leaves meshContainer and both materials
	/// unset, so SetButtonLock cannot be used on it.
	/// </summary>
	protected virtual void OnAwake ()
	{
		meshContainer = myTransform.Find ("Container").GetComponent<MeshRenderer> ();

		matOriginal = meshContainer.material;
		// Reading .material gives an instance whose name ends in " (Instance)", which is 11
		// characters. For example, "Crate (Instance)" becomes "Crate_Dark", loaded from
		// Resources/materials.
		matLocked = Resources.Load ("materials/" + matOriginal.name.Remove (matOriginal.name.Length - 11) + "_Dark", typeof(Material)) as Material;

		OnDeselect ();
		SetButtonLock (false, true);
	}

	public virtual void OnSelect ()
	{
		this.transform.localPosition = vecSelected;
		UI_Selection.enabled = true;

		GD.audio.PlaySE ("Push_000");
	}

	public virtual void OnDeselect ()
	{
		this.transform.localPosition = vecOriginal;
		UI_Selection.enabled = false;
	}

	public virtual void OnSubmit ()
	{
		if (GD.isRayLocked)
			return;

		// A locked button only answers with a sound and a shake around the local y axis.
		if (m_bIsLocked)
		{
			GD.audio.PlaySE("snd_Locked");
			iTween.PunchRotation(gameObject, iTween.Hash("y", 20f, "time", 1f, "islocal", true));
			return;
		}

		StartCoroutine (OnSubmitProcess ());
	}

	IEnumerator OnSubmitProcess ()
	{
		GD.isRayLocked = true;
		GD.isUILocked = true;
		GD.audio.PlaySE ("Push_001");
		
		// Outside the MAIN AR state the message is sent at once, with no animation.
		if (GameData.GetInstance.ArState == ARSTATE.MAIN) 
		{
			// Pushes the button back 10 units over 0.2 s, waits 0.3 s, then returns it over 0.2 s.
			iTween.MoveTo (gameObject, iTween.Hash ("position", 
                                                    new Vector3 (vecOriginal.x, vecOriginal.y, vecOriginal.z + 10f), 
                                                    "time", 0.2f, "islocal", true));
			yield return new WaitForSeconds (0.3f);

			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (vecOriginal.x, vecOriginal.y, vecOriginal.z), 
                                                    "time", 0.2f, "islocal", true));
			yield return new WaitForSeconds (0.2f);
		}

		GD.isRayLocked = false;
		GD.isUILocked = false;
		// Listeners tell buttons apart by GameObject name, so renaming a button changes what they
		// receive.
		MessageManager.GetInstance.SendToListeners (new StandardMessage (gameObject, "SelectMenu", name));
	}

	public void SetArrowText (string _text)
	{
		if(texUiArrow != null)
		{
            texUiArrow.text = _text;
		}

	}

	public void SetButtonText (string _text)
	{
		if(UI_Text != null)
		UI_Text.text = _text;
	}


	public virtual void SetButtonLock (bool _isLock, bool canUnlock = true)
	{
		if (_isLock)
		{
			meshContainer.material = matLocked;

			if (UI_Text != null)
				UI_Text.color = SystemValues.Color_MenuLocked;

			// canUnlock only tints the lock icon: white when it can be unlocked, a darker menu
			// color when it cannot.
			if (UI_LockImage != null)
				UI_LockImage.color = canUnlock ? Color.white : MenuManager.Color_MenuLocked_Dard;
		}
		else
		{
			meshContainer.material = matOriginal;

			if (UI_Text != null)
				UI_Text.color = Color.white;
		}

		UI_LockImage.enabled = _isLock;
		m_bIsLocked = _isLock;
	}

	public void OnPressSide (bool isLeft)
	{
		if (!isArrow)
			return;

		if (isLeft)
		{
			GD.audio.PlaySE ("Push_000");
			// Rotation is reset before each punch so that repeated presses start from rest.
			myTransform.localRotation = Quaternion.identity;
			iTween.PunchRotation (gameObject, iTween.Hash ("y", 30f, "time", 1f, "islocal", true, "name", "PunchRotation"));
		} else
		{
			GD.audio.PlaySE ("Push_000");
			myTransform.localRotation = Quaternion.identity;
			iTween.PunchRotation (gameObject, iTween.Hash ("y", -30f, "time", 1f, "islocal", true, "name", "PunchRotation"));
		}
	}
}
