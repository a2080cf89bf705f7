// Stand-in for the InControl plug-in: one gamepad device fed by the host's keys through
// UnityEngine.Input.GetKey. Key mapping:
//   LeftStick and Direction: arrow keys (Left/Right = X -1/+1, Down/Up = Y -1/+1)
//   Action1 = Z, Action2 = X, Action3 = C, Action4 = V
// A device brings its controls up to date once a frame, when one of them is read.
using UnityEngine;

namespace InControl
{
    public class InputControl
    {
        const float FirstRepeatDelay = 0.8f, RepeatDelay = 0.1f;
        float heldTime, nextRepeat;

        public float Value { get; private set; }
        public bool IsPressed { get; private set; }
        public bool WasPressed { get; private set; }
        public bool WasRepeated { get; private set; }

        internal void Update(float value, float threshold, float deltaTime)
        {
            bool was = IsPressed;
            Value = value;
            IsPressed = Mathf.Abs(value) > threshold;
            WasPressed = IsPressed && !was;
            WasRepeated = false;
            if (!IsPressed) return;
            if (WasPressed) { heldTime = 0f; nextRepeat = FirstRepeatDelay; return; }
            heldTime += deltaTime;
            if (heldTime >= nextRepeat) { WasRepeated = true; nextRepeat += RepeatDelay; }
        }

        public static implicit operator bool(InputControl control) { return control.IsPressed; }
        public static implicit operator float(InputControl control) { return control.Value; }
    }

    public class TwoAxisInputControl
    {
        public float StateThreshold;
        public float X { get; private set; }
        public float Y { get; private set; }
        public InputControl Up { get; } = new InputControl();
        public InputControl Down { get; } = new InputControl();
        public InputControl Left { get; } = new InputControl();
        public InputControl Right { get; } = new InputControl();

        internal void Update(float x, float y, float deltaTime)
        {
            X = x;
            Y = y;
            Up.Update(Mathf.Max(0f, y), StateThreshold, deltaTime);
            Down.Update(Mathf.Max(0f, -y), StateThreshold, deltaTime);
            Left.Update(Mathf.Max(0f, -x), StateThreshold, deltaTime);
            Right.Update(Mathf.Max(0f, x), StateThreshold, deltaTime);
        }

        /// <summary>Takes the other control's axes, applying this control's StateThreshold.</summary>
        public void Filter(TwoAxisInputControl twoAxisInputControl, float deltaTime)
        {
            Update(twoAxisInputControl.X, twoAxisInputControl.Y, deltaTime);
        }
    }

    public class InputDevice
    {
        int updatedFrame = -1;

        readonly InputControl leftStickX = new InputControl(), leftStickY = new InputControl();
        readonly InputControl action1 = new InputControl(), action2 = new InputControl();
        readonly InputControl action3 = new InputControl(), action4 = new InputControl();
        readonly TwoAxisInputControl direction = new TwoAxisInputControl();

        // Each read brings the device up to date with this frame's keys.
        public InputControl LeftStickX { get { UpdateFromKeys(); return leftStickX; } }
        public InputControl LeftStickY { get { UpdateFromKeys(); return leftStickY; } }
        public TwoAxisInputControl Direction { get { UpdateFromKeys(); return direction; } }
        public InputControl Action1 { get { UpdateFromKeys(); return action1; } }
        public InputControl Action2 { get { UpdateFromKeys(); return action2; } }
        public InputControl Action3 { get { UpdateFromKeys(); return action3; } }
        public InputControl Action4 { get { UpdateFromKeys(); return action4; } }

        /// <summary>
        /// Vibrate does nothing in this stub, whereas in InControl it drives the device's rumble
        /// motors.
        /// </summary>
        public void Vibrate(float intensity) { }

        static float Axis(KeyCode negative, KeyCode positive)
        {
            return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
        }

        static float Key(KeyCode key) { return Input.GetKey(key) ? 1f : 0f; }

        void UpdateFromKeys()
        {
            if (updatedFrame == Time.frameCount) return;
            updatedFrame = Time.frameCount;
            float dt = Time.deltaTime;
            float x = Axis(KeyCode.LeftArrow, KeyCode.RightArrow), y = Axis(KeyCode.DownArrow, KeyCode.UpArrow);
            leftStickX.Update(x, 0f, dt);
            leftStickY.Update(y, 0f, dt);
            direction.Update(x, y, dt);
            action1.Update(Key(KeyCode.Z), 0f, dt);
            action2.Update(Key(KeyCode.X), 0f, dt);
            action3.Update(Key(KeyCode.C), 0f, dt);
            action4.Update(Key(KeyCode.V), 0f, dt);
        }
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; } = new InputDevice();
    }
}
