using UnityEngine;

namespace InterfaceMovement
{
	//Handles the button's color.
	public class Button : MonoBehaviour
	{
		Renderer cachedRenderer;
		
		//The buttons adjacent to this one.
		public Button up;
		public Button down;
		public Button left;
		public Button right;
		
		void Start()
		{
			//Caches the renderer.
			cachedRenderer = GetComponent<Renderer>();
		}
		
		void Update()
		{
			//hasFocus is true if this is the focused button.
			var hasFocus = transform.parent.GetComponent<ButtonManager>().focusedButton == this;
			// Alpha moves at 3 per second, so fading from 1 to 0.5 takes about 0.17 s. The parent
			// must hold a ButtonManager.
			var color = cachedRenderer.material.color;
			
			//The alpha is adjusted to 1 if it has focus,
			//otherwise it is set to 0.5.
			color.a = Mathf.MoveTowards( color.a, hasFocus ? 1.0f : 0.5f, Time.deltaTime * 3 );
			cachedRenderer.material.color = color;
		}
	}
}
