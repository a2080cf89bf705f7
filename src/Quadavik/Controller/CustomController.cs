using UnityEngine;

namespace Quadavik.Controller
{
    /// <summary>
    /// Shared input reached through Singleton: touch, mouse, keys and pads as CButton presses.
    /// </summary>
    public class CustomController
    {
        private CustomController()
        {
        }

        public static CustomController GetInstance
        {
            get
            {
                return Singleton<CustomController>.GetInstance;
            }
        }

        /// <summary>
        /// Only Any is mapped: true on the frame a touch begins or any key goes down.
        /// </summary>
        public bool WasPressed(CButton button)
        {
            if (button != CButton.Any)
                return false;

            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                    return true;
            }

            return Input.anyKeyDown;
        }
    }
}
