// Stand-in for the Unity engine: renderers, assets (Material, Sprite, Font, AudioClip, TextAsset, Mesh,
// PhysicMaterial), audio, particles, lights, animation, camera, rigidbody, collider, text mesh, canvas,
// and the settings/screen/gizmo statics. Presentation is stored fields and no-ops; nothing is drawn,
// played or simulated, and a screenshot is a blank file. Renderer.material hands out a per-renderer
// " (Instance)" copy, as Unity does.
using System;
using System.Linq;

namespace UnityEngine
{
    // ---- Assets ----

    public class Material : Object
    {
        public Material() { color = Color.white; }
        public Material(Material source) { name = source.name; color = source.color; }

        public Color color { get; set; }
        public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
    }

    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }
    public class PhysicMaterial : Object { }

    public class TextAsset : Object
    {
        public TextAsset() { text = ""; }
        public TextAsset(string text) { this.text = text; }
        public string text { get; set; }
    }

    public class Mesh : Object
    {
        public Vector2[] uv { get; set; } = new Vector2[0];
    }

    // ---- Rendering ----

    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] Material instance;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return instance ?? shared; } set { shared = value; instance = null; } }

        // The first read copies the shared material into an instance named "<name> (Instance)" that
        // this renderer then keeps, as Unity does; a clone makes its own.
        public Material material
        {
            get
            {
                if (instance == null && shared != null)
                    instance = new Material(shared) { name = shared.name + " (Instance)" };
                return instance;
            }
            set { instance = value; }
        }

        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Light : Behaviour
    {
        public float range { get; set; } = 10f;
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")); }
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    // ---- Audio, particles, animation ----

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        // Nothing plays here, so a source never reports playing; what would play is printed.
        public bool isPlaying { get { return false; } }
        public void Play() { Debug.Log("[audio] " + (loop ? "music " : "play ") + (clip == null ? "none" : clip.name) + " volume " + volume); }
        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get { return false; } }
        public void Emit(int count) { }
        public void Play() { }
        public void Stop() { }
        public void Pause() { }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }

    public class Animation : Behaviour
    {
        public bool Play() { return false; }
    }

    // ---- Physics bodies (no simulation; the host delivers contacts) ----

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
    }

    // ---- Settings and screen ----

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index) { }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class ScreenCapture
    {
        // Nothing is rendered: the shot is a blank placeholder file at the path (relative to the working directory).
        public static void CaptureScreenshot(string filename) { System.IO.File.WriteAllBytes(filename, new byte[0]); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static string loadedDeviceName { get { return ""; } }
    }
}
