/*
 * Draws colored selection brackets around the chosen container. ShowSelection enables the canvas
 * and stores the target. Update then copies the target's position and rotation every frame until
 * HideSelection clears it.
 */
using UnityEngine;

public class UI_ContainerSelector : MonoBehaviour
{	
    UnityEngine.UI.Image[] UI_Brackets;
    [SerializeField]
    Canvas canvas;

    Transform selectedTransform;

    GameData GD;

    void Awake ()
    {
        GD = GameData.GetInstance;
        // Collects the bracket Images among active children once, so they can be recolored later.
        UI_Brackets = GetComponentsInChildren<UnityEngine.UI.Image>();
    }

	void Start ()
    {
        HideSelection();
	}

	void Update ()
    {
        if (selectedTransform)
        {
            transform.position = selectedTransform.position;
            transform.rotation = selectedTransform.rotation;
        }
	}

    public void ShowSelection(GameObject _GO, Color _color, bool _playSound = false)
    {
        // Objects without the Container or Tutorial tag are ignored, and any current selection
        // stays in place.
        if (!_GO.CompareTag("Container") && !_GO.CompareTag("Tutorial"))
            return;

        canvas.enabled = true;
        selectedTransform = _GO.transform;

        if (_playSound)
        {
            GD.audio.PlaySE("snd_ButtonEnter");
        }
        foreach(UnityEngine.UI.Image i in UI_Brackets)
        {
            i.color = _color;
        }
    }

    public void HideSelection()
    {
        canvas.enabled = false;
        selectedTransform = null;
    }
}
