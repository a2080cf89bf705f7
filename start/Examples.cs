/*
 * Builds one small scene, chosen by name, for the example and teaser scripts. Build switches on
 * the name, creates GameObjects through Make, Cube and Body, and adds the script under test to
 * them. Teaser fills the static fields factory and audio. The teaser cases and Resume call it
 * first, because they then pass those fields on. An unknown name prints the list in Names and
 * exits with code 1.
 */
using System;
using InControl;
using InterfaceMovement;
using UnityEngine;
using Image = UnityEngine.UI.Image;
using Text = UnityEngine.UI.Text;

namespace Start
{
    /// <summary>The small scenes of the example and teaser scripts that nothing else references,
    /// chosen by name: `dotnet run --project start -- NAME`.</summary>
    public static class Examples
    {
        /// <summary>
        /// Used only in the unknown-scene message, so it must be kept in step with the cases of the
        /// switch.
        /// </summary>
        static readonly string[] Names = { "BasicExample", "KeyboardAndMouseExample", "MultiplayerBasicExample", "InterfaceMovement",
            "ResumeEverything", "TeaserExplosionPoint", "TeaserIntroContainer", "TeaserBlink" };
        /// <summary>
        /// Both stay null until Teaser runs; every case that passes them calls Teaser first.
        /// </summary>
        static ObjectFactory factory;
        static AudioManager audio;

        public static void Build(string name)
        {
            switch (name)
            {
                case "BasicExample": Scene.Add<global::BasicExample.BasicExample>(Cube("Cube")); break;
                case "KeyboardAndMouseExample": Scene.Add<KeyboardAndMouseExample.CubeController>(Cube("Cube")); break;
                // Only Player1 is given a device, the one active while the scene is built; Player2
                // is created without one.
                case "MultiplayerBasicExample":
                    // The sample's PlayerManager (not in the sources) hands a joined device to a player.
                    Scene.Add<MultiplayerBasicExample.Player>(Cube("Player1"), "Device", InputManager.ActiveDevice);
                    Scene.Add<MultiplayerBasicExample.Player>(Cube("Player2"));
                    break;
                case "InterfaceMovement": Buttons(); break;
                case "ResumeEverything": Resume(); break;
                case "TeaserExplosionPoint": Teaser(); Scene.Add<TeaserExplosionPoint>(Make("ExplosionPoint"), "objectFactory", factory, "AM", audio); break;
                case "TeaserIntroContainer": Teaser(); Scene.Add<TeaserIntroContainer>(Body("IntroContainer", Vector3.zero), "objectFactory", factory, "AM", audio); break;
                case "TeaserBlink":
                    GameObject title = Scene.Make("Title");
                    Scene.Add<TeaserBlink>(title, "textMesh", Scene.Add<TextMesh>(title, "text", "Container Tower"));
                    break;
                default:
                    Console.WriteLine("unknown scene " + name + "; scenes: " + string.Join(", ", Names));
                    Environment.Exit(1);
                    break;
            }
        }

        /// <summary>
        /// The cast to Transform selects the parent overload of Scene.Make with a null parent, so
        /// the object is made at the root.
        /// </summary>
        static GameObject Make(string name, params Type[] components) { return Scene.Make(name, (Transform)null, components); }

        /// <summary>
        /// The object is made at the root when parent is null and as a child of parent otherwise;
        /// either way it gets a mesh under its own name.
        /// </summary>
        static GameObject Cube(string name, GameObject parent = null)
        {
            GameObject go = parent == null ? Make(name) : Scene.Make(name, parent);
            Scene.Mesh(go, name);
            return go;
        }

        /// <summary>A 3 x 3 grid of buttons under their ButtonManager, focus on the middle one.</summary>
        static void Buttons()
        {
            GameObject manager = Scene.Make("Buttons");
            var b = new InterfaceMovement.Button[9];
            for (int i = 0; i < 9; i++)
            {
                b[i] = Scene.Add<InterfaceMovement.Button>(Cube("Button" + (i + 1), manager));
                // Column is i % 3 and row is i / 3, two units apart, with rows going down; for
                // example, i = 5 sits at (4, -2, 0), the third column of the second row.
                b[i].transform.localPosition = new Vector3(i % 3 * 2, -(i / 3) * 2, 0);
            }
            for (int i = 0; i < 9; i++)
            {
                // Links to the grid neighbours without wrapping, so edge buttons get null; for
                // example, b[3] has up b[0], down b[6], left null and right b[4].
                b[i].up = i >= 3 ? b[i - 3] : null;
                b[i].down = i < 6 ? b[i + 3] : null;
                b[i].left = i % 3 > 0 ? b[i - 1] : null;
                b[i].right = i % 3 < 2 ? b[i + 1] : null;
            }
            // b[4] is the middle button, so focus starts there, and the Focus cube is placed on it
            // on the next line.
            Scene.Add<ButtonManager>(manager, "focusedButton", b[4]);
            Scene.Add<ButtonFocus>(Cube("Focus", manager)).transform.position = b[4].transform.position;
        }

        static void Resume()
        {
            Teaser();
            GameObject bomb = Body("Bomb", Vector3.zero);
            Body("Crane", new Vector3(0, 0, 20)).tag = "Finish";
            GameObject smoke = Make("Smoke");
            Scene.Add<ParticlePause>(smoke, "pauseAfter", 0.5f);
            Scene.Make("Particles", smoke, typeof(ParticleSystem));
            GameObject canvas = Make("Canvas", typeof(Canvas));
            GameObject camera = Make("Camera", typeof(Camera), typeof(Animator));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 10, -30);
            // The two texts and the image start disabled. Their show times are 1, 2 and 3 seconds.
            Scene.Add<ResumeEverything>(camera, "objectFactory", factory, "toExplode", bomb,
                "text1", Scene.Add<Text>(Scene.Make("Text1", canvas), "text", "Container Tower", "enabled", false),
                "text2", Scene.Add<Text>(Scene.Make("Text2", canvas), "text", "Coming soon", "enabled", false),
                "image1", Scene.Add<Image>(Scene.Make("Image1", canvas), "enabled", false),
                "text1ShowTime", 1f, "text2ShowTime", 2f, "image1ShowTime", 3f);
        }

        /// <summary>What the teasers' blast needs (GameData's factory, an AudioManager), with ground and
        /// two kinematic containers around the blast's centre.</summary>
        static void Teaser()
        {
            Host.SetExecutionOrder(typeof(GameDataWorker), typeof(MessageManager));
            Prefabs.RegisterAudioSource();

            GameObject fx = Make("ObjectFactory");
            Prefabs.SetObjectFactory(factory = Scene.Add<ObjectFactory>(fx));
            GameObject am = Make("AudioManager", typeof(AudioSource));
            audio = Scene.Add<AudioManager>(am, "myAudio", am.GetComponent<AudioSource>(), "gearSource", Scene.Make("Gear", am, typeof(AudioSource)).GetComponent<AudioSource>(),
                "storage", Scene.Make("Storage", am).transform);
            // The factory is handed over as its GameObject fx, and the MessageManager sits on the
            // same object as GameDataWorker.
            Scene.Add<GameDataWorker>(Make("GameData", typeof(MessageManager)), "objectFactory", fx);

            // Ground gets the "GroundFixed" layer, looked up by name.
            Make("Ground", typeof(Collider)).layer = LayerMask.NameToLayer("GroundFixed");
            Body("Container1", new Vector3(5, 0, 0));
            Body("Container2", new Vector3(-5, 0, 0));
        }

        /// <summary>A kinematic body with a collider, as the trailer's props stand before the blast.</summary>
        static GameObject Body(string name, Vector3 position)
        {
            GameObject go = Cube(name);
            go.transform.position = position;
            Scene.Add<Collider>(go);
            // Kinematic, so the body holds its place until something clears isKinematic.
            Scene.Add<Rigidbody>(go, "isKinematic", true);
            return go;
        }
    }
}
