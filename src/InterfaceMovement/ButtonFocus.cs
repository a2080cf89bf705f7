using UnityEngine;

namespace InterfaceMovement
{
	//Moves the focus cube to the currently focused button.
	public class ButtonFocus : MonoBehaviour
	{
		void Update()
		{
			// The parent must hold a ButtonManager, and focusedButton must not be null.
			var buttonFocused = transform.parent.GetComponent<ButtonManager>().focusedButton;
			
			//Moves the focus cube to the focused button 
			//at a speed of 10 u/s.
			transform.position = Vector3.MoveTowards( transform.position, buttonFocused.transform.position, Time.deltaTime * 10 );
		}
	}
}
