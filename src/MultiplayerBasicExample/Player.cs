/*
 * Tints and spins an object from one assigned input device. With no device it stays a faint
 * translucent white; otherwise its color follows the held action button and the direction axes
 * rotate it every frame.
 */
using UnityEngine;
using InControl;

namespace MultiplayerBasicExample
{
	public class Player : MonoBehaviour
	{
		Renderer cachedRenderer;

		public InputDevice Device { get; set; }

		void Start()
		{
			cachedRenderer = GetComponent<Renderer>();
		}

		void Update()
		{
			if (Device == null)
			{
				cachedRenderer.material.color = new Color( 1, 1, 1, 0.2f );
			}
			else
			{
				cachedRenderer.material.color = GetColorFromInput();
				transform.Rotate( Vector3.down, 500 * Time.deltaTime * Device.Direction.X, Space.World );
				transform.Rotate( Vector3.right, 500 * Time.deltaTime * Device.Direction.Y, Space.World );
			}
		}

		Color GetColorFromInput()
		{
			// Action1 is checked first, so it wins when several buttons are held at once.
			if (Device.Action1)
			{
				return Color.green;
			}
			if (Device.Action2)
			{
				return Color.red;
			}
			if (Device.Action3)
			{
				return Color.blue;
			}
			if (Device.Action4)
			{
				return Color.yellow;
			}
			return Color.white;
		}
	}
}
