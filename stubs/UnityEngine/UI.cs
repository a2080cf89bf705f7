// Stand-in for the Unity engine: Unity UI (Text, Image, Slider, InputField), UnityEvent, UnityAction,
// the EventSystem and scene management. Texts are stored; everything else is a stored field. Nothing
// is drawn, no pointer is ever over UI, and no scene is ever loaded (the game is one scene).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        class PersistentCall { public Object target; public string methodName; }

        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Host call: a listener set in the inspector, a public method by name on a target,
        /// kept (and remapped) when the object is instantiated.</summary>
        public void AddPersistentListener(Object target, string methodName) { persistentCalls.Add(new PersistentCall { target = target, methodName = methodName }); }
        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
                if (call.target != null) call.target.GetType().GetMethod(call.methodName, Type.EmptyTypes).Invoke(call.target, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        // The first enabled EventSystem, as in Unity; null when none is enabled.
        public static EventSystem current { get { return enabledSystems.Count > 0 ? enabledSystems[0] : null; } }

        void OnEnable() { enabledSystems.Add(this); }
        void OnDisable() { enabledSystems.Remove(this); }

        // There is no UI hit-testing here: a pointer is never over a UI object.
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; set; }
    }

    public static class SceneManager
    {
        // Never raised: the game has one scene and never loads another.
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(string sceneName) { return new AsyncOperation(); }
    }
}

namespace UnityEngine
{
    // Scene loads finish at once.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }
}
