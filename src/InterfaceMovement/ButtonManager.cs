using UnityEngine;
using InControl;

namespace InterfaceMovement
{
	//Allows buttons to be navigated by a gamepad.
	public class ButtonManager : MonoBehaviour
	{
		//The button with the focus. This button
		//is lit up differently, and is where the focus
		//cube will go.
		public Button focusedButton;
		
		//Used for filtering the input.
		TwoAxisInputControl filteredDirection;
		
		//Initializes the class.
		void Awake()
		{
			// With threshold 0.5, a direction counts as pressed only past half deflection.
			filteredDirection = new TwoAxisInputControl();
			
			//Sets the threshold that must be passed to
			//be considered moving.
			filteredDirection.StateThreshold = 0.5f;
		}
		
		void Update()
		{
			var device = InputManager.ActiveDevice;
			//Filters the direction using TwoAxisInputControl.Filter.
			filteredDirection.Filter( device.Direction, Time.deltaTime );
			
			// Log only; it fires on repeats while Left is held.
			if (filteredDirection.Left.WasRepeated)
			{
				Debug.Log("!!!");
			}
			
			//Performs an action for each direction if it was pressed.
			if (filteredDirection.Up.WasPressed)
			{
				// The four checks are independent and run in order. A diagonal can move twice in
				// one frame, e.g. up and then right from the new button.
				MoveFocusTo( focusedButton.up );
			}
			
			if (filteredDirection.Down.WasPressed)
			{
				MoveFocusTo( focusedButton.down );
			}
			
			if (filteredDirection.Left.WasPressed)
			{
				MoveFocusTo( focusedButton.left );
			}
			
			if (filteredDirection.Right.WasPressed)
			{
				MoveFocusTo( focusedButton.right );
			}
		}
		
		//Moves the focus to a specific button.
		void MoveFocusTo( Button newFocusedButton )
		{
			//Only moves if newFocusedButton is not null.
			if (newFocusedButton != null)
			{
				// A null neighbour keeps the current focus. focusedButton must be set initially or
				// Update fails.
				focusedButton = newFocusedButton;
			}
		}
	}
}
