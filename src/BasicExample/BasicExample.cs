using UnityEngine;
using InControl;

namespace BasicExample
{
	public class BasicExample : MonoBehaviour
	{
		void Update()
		{
			var inputDevice = InputManager.ActiveDevice;

			// 500 degrees per second at full deflection, scaled by deltaTime so speed does not
			// depend on frame rate.
			transform.Rotate( Vector3.down, 500 * Time.deltaTime * inputDevice.LeftStickX, Space.World );
			transform.Rotate( Vector3.right, 500 * Time.deltaTime * inputDevice.LeftStickY, Space.World );

			// Vibrate the device (if supported) if X is pressed.
			if (inputDevice.Action1.IsPressed)
			{
				inputDevice.Vibrate( 1.0f );
			}

			// Neither button gives white, both give half red and half green, and Action1 alone
			// gives (1, 0.5, 0.5).
			Color colorOne = inputDevice.Action1.IsPressed ? Color.red : Color.white;
			Color colorTwo = inputDevice.Action2.IsPressed ? Color.green : Color.white;

			// Lerp from colorOne to colorTwo depending on which buttons are pressed.
			GetComponent<Renderer>().material.color = Color.Lerp( colorOne, colorTwo, 0.5f );
		}
	}
}
