/*
 * Builds the prefabs the game instantiates at run time, each as a GameObject tree handed to
 * Host.MakePrefab, and plugs them into the scene objects MainScene passes in. While the scene is
 * built, MainScene calls SetObjectFactory, RegisterAudioSource (from Audio) and
 * SetContainerManager; Game returns the round prefab for MenuManager. ContainerManager's
 * non-public nested Container type is created and filled through reflection and Scene.Set. Unlike
 * MainScene's labels, labels here carry fixed text and no translation rows.
 */
using System;
using System.Linq;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The prefabs the game instantiates, built as their prefab files would hold them: the game
    /// (one round), the container boxes of ContainerManager, and ObjectFactory's effects, score popup
    /// and item boxes.</summary>
    public static class Prefabs
    {
        /// <summary>
        /// All eight names name each box kind's normalMats. Only the first six, Red through
        /// DarkGray, name the models of a match box.
        /// </summary>
        static readonly string[] ColorNames = { "Red", "Blue", "Green", "Yellow", "Purple", "DarkGray", "GreyBrown", "Grey" };

        /// <summary>The pooled sound source AudioManager loads as "ONSP_AudioSource".</summary>
        public static void RegisterAudioSource()
        {
            var source = new GameObject("ONSP_AudioSource", typeof(AudioSource));
            // The SoundEffect's audioSource is the AudioSource added at construction.
            Scene.Add<SoundEffect>(source, "audioSource", source.GetComponent<AudioSource>());
            Resources.Register("ONSP_AudioSource", Host.MakePrefab(source));
        }

        // ---- the game prefab (MenuManager.gamePrefab) ----

        public static GameObject Game()
        {
            GameObject root = Scene.Make("Game");
            GameObject tower = Scene.Make("ContainerTower", root);
            // The tower volume is a trigger on Ignore Raycast.
            tower.layer = LayerMask.NameToLayer("Ignore Raycast");
            Scene.Add<Collider>(tower, "isTrigger", true);
            GameObject tutorial = Tutorial(root);

            GameObject ui = Scene.Make("GameUI", root, typeof(Canvas));
            // The array order fixes resultMenus: 0 is the HUD, 1 pause, 2 single-player result, 3
            // revive and 4 multiplayer result.
            GameObject[] menus = { MenuGame(ui), Menu("Menu_Pause", ui, "PAUSE"), Result("Menu_Result", ui), Menu("Menu_Revive", ui, "REVIVE"), Result("Menu_Result_Multi", ui) };
            GameObject tutorialUI = Scene.Make("TutorialUI", ui);
            // The tutorial UI and its Steven model both start inactive.
            tutorialUI.SetActive(false);
            GameObject steven = Scene.Make("Steven", tutorialUI, typeof(Animator));
            steven.SetActive(false);
            // Steven starts on the Talk animation and has two seagull talk sounds to pick from.
            Scene.Add<StevenUI>(steven, "defaultAni", TutorialSystem.ANI.Talk, "talkSE", new[] { "snd_SeagullTalk1", "snd_SeagullTalk2" });
            Scene.Add<TutorialUI>(tutorialUI, "SeagullAnimator", steven.GetComponent<Animator>(), "speechBubble", Bubble(tutorialUI, steven),
                "segullModel", steven, "continueButton", ContinueButton(tutorialUI));
            Scene.Add<GameUIManager>(ui, "resultMenus", menus, "turorialMenus", tutorialUI);

            Scene.Add<GameController>(root);
            // ZoneController gets the tower's transform and the seagull tutorial built by
            // Tutorial.
            Scene.Add<ZoneController>(root, "ContainerTower", tower.transform, "tutorial", tutorial);
            return Host.MakePrefab(root);
        }

        /// <summary>The seagull guide: its model, animator, speech bubble and the spline whose waypoint
        /// events call OnPointEnter.</summary>
        static GameObject Tutorial(GameObject root)
        {
            GameObject tutorial = Scene.Make("Tutorial", root);
            GameObject seagull = Scene.Make("Seagull", tutorial, typeof(Animator));
            // The seagull starts at (-20, 20, 0), outside the four waypoints. These form a diamond
            // at height 20 around the origin, at x or z of ±10.
            seagull.transform.localPosition = new Vector3(-20, 20, 0);
            GameObject model = Scene.Make("SeagullModel", seagull);
            Scene.Mesh(model, "Seagull");
            GameObject path = Scene.Make("Waypoints", tutorial);
            Vector3[] points = { new Vector3(-10, 20, 0), new Vector3(0, 20, 10), new Vector3(10, 20, 0), new Vector3(0, 20, -10) };
            Transform[] waypoints = points.Select((p, i) => { Transform t = Scene.Make("Point" + i, path).transform; t.localPosition = p; return t; }).ToArray();
            // One UnityEvent per waypoint, four in all, so events[i] belongs to waypoint i.
            var events = waypoints.Select(w => new UnityEvent()).ToList();
            splineMove move = Scene.Add<splineMove>(seagull, "waypoints", waypoints, "events", events, "speed", 5f);
            TutorialController controller = Scene.Add<TutorialController>(tutorial, "SeagullAnimator", seagull.GetComponent<Animator>(),
                "speechBubble", Bubble(tutorial, seagull), "SeagullSplineMove", move, "segullModel", model);
            // Listeners are attached only after the controller exists. The controller itself needs
            // the splineMove, so the events list is built first and filled last; each event calls
            // the controller's OnPointEnter.
            events.ForEach(e => e.AddPersistentListener(controller, "OnPointEnter"));
            return tutorial;
        }

        static SpeechBubble Bubble(GameObject parent, GameObject speaker)
        {
            // The bubble is named after its speaker, giving SeagullBubble or StevenBubble. Its
            // Seagull field follows the speaker's transform.
            GameObject bubble = Scene.Make(speaker.name + "Bubble", parent);
            return Scene.Add<SpeechBubble>(bubble, "UI_Text", Scene.Add<Text>(bubble), "Seagull", speaker.transform);
        }

        /// <summary>The tutorial's last 3D container button: its name is the "SelectMenu" value
        /// MenuManager.SelectOnGame takes; the tap collider is on layer MenuButton.</summary>
        static GameObject ContinueButton(GameObject parent)
        {
            // Repeats the layout of MainScene's Button: selection image, lock image, Container
            // mesh, UI_Text and a MenuButton tap collider. The text is fixed at "Continue", and
            // the button starts inactive.
            GameObject b = Scene.Make("Continue", parent);
            Scene.Add<Image>(Scene.Make("Image", Scene.Make("UI_Selection", b)));
            Scene.Add<Image>(Scene.Make("UI_Lock", b));
            Scene.Mesh(Scene.Make("Container", b), "Container_Continue");
            Label("UI_Text", b, "Continue");
            Scene.Make("Collider", b, typeof(Collider)).layer = LayerMask.NameToLayer("MenuButton");
            Scene.Add<UI_ContainerButton>(b);
            b.SetActive(false);
            return b;
        }

        /// <summary>The HUD (GameUIManager.resultMenus[0]).</summary>
        static GameObject MenuGame(GameObject ui)
        {
            GameObject m = Scene.Make("Menu_Game", ui, typeof(CanvasGroup));
            // The next-container preview carries its own particle system and light along with the
            // NextContainer mesh.
            GameObject box = Scene.Make("NextContainer", m, typeof(ParticleSystem), typeof(Light));
            Scene.Mesh(box, "NextContainer");
            GameObject count = Scene.Make("ContainerCount", m);
            // The third mode object, Mode_Hard_Together, also hosts the multiplayer container
            // counter and the Hard score below.
            GameObject[] modes = { Scene.Make("Mode_Easy", m), Scene.Make("Mode_Normal", m), Scene.Make("Mode_Hard_Together", m) };
            GameObject remaining = Scene.Make("Remaining", m);
            // Puts a UI_NextTarget child on Remaining, listening to ContainerScoreChange.
            Display<UI_NextTarget>("UI_NextTarget", remaining, "ContainerScoreChange");
            GameObject flow = Scene.Make("FlowText", m);
            Scene.Add<FlowText>(flow, "texSwitchHeadset", Scene.Add<Text>(flow));
            GameObject timer = Scene.Make("ItemTimer", m, typeof(Image));
            Scene.Add<UI_ItemTimer>(timer);

            // containerButtons is empty: the HUD has no 3D buttons.
            Scene.Add<Menu_Game>(m, "containerButtons", new UI_ContainerButton[0],
                "containerBox", box, "containerCount", count, "posTitle", Scene.Make("Title", m).transform,
                "activeItem", Scene.Add<Image>(Scene.Make("ActiveItem", m)),
                "ui_ItemSlotsP1", ItemSlot("ItemSlot_P1", m), "ui_ItemSlotsP2", ItemSlot("ItemSlot_P2", m),
                "ui_ConCounts", new[] { Counter("UI_ConCount", count, "ContainerScoreChange"), Counter("UI_ConCount_Multi", modes[2], "ContainerScoreChange") },
                "GO_MarkerP1", Marker("Marker_P1", m), "GO_MarkerP2", Marker("Marker_P2", m), "GO_Remaining", remaining,
                "flowText", flow.GetComponent<FlowText>(), "obj_Modes", modes,
                "ui_Scores", new[] { Score("UI_Score", m), Score("UI_Score_Hard", modes[2]) });
            return m;
        }

        /// <summary>A UI_StringDisplay showing its message on its own Text.</summary>
        static UI_StringDisplay Counter(string name, GameObject parent, string message)
        {
            GameObject go = Scene.Make(name, parent);
            return Scene.Add<UI_StringDisplay>(go, "UI_Text", Scene.Add<Text>(go), "EventToListen", message);
        }

        /// <summary>A score display: the text shows ScoreChange (a StandardMessage); the UI_IntDisplay
        /// on it listens to the same message but takes only IntChangeMessage, which nothing sends.</summary>
        static UI_IntDisplay Score(string name, GameObject parent)
        {
            GameObject go = Counter(name, parent, "ScoreChange").gameObject;
            // The null name puts the UI_IntDisplay on the counter's own object, with a second text
            // in a UI_Text child.
            return Display<UI_IntDisplay>(null, go, "ScoreChange");
        }

        /// <summary>A message display on NAME (or on the parent when null) with its child "UI_Text".</summary>
        static T Display<T>(string name, GameObject parent, string message) where T : Component
        {
            // A null name reuses parent instead of making a child.
            GameObject go = name == null ? parent : Scene.Make(name, parent);
            return Scene.Add<T>(go, "UI_Text", Label("UI_Text", go), "EventToListen", message);
        }

        static UI_ItemSlot ItemSlot(string name, GameObject parent)
        {
            GameObject slot = Scene.Make(name, parent);
            GameObject icon = Scene.Make("Icon", slot, typeof(Image));
            Scene.Add<BGFX_sineRotate>(icon, "waveSpeed", 5f, "waveAmplitude", 15f);
            GameObject alarm = Scene.Make("AlarmLight", slot, typeof(Light));
            // The alarm light is created switched off.
            alarm.GetComponent<Light>().enabled = false;
            return Scene.Add<UI_ItemSlot>(slot, "UI_Image", icon.GetComponent<Image>(), "UI_Text", Label(name + "_Name", slot), "UI_Text2", Label(name + "_Info", slot),
                "AlarmLight", alarm.GetComponent<Light>(), "rotateEffect", icon.GetComponent<BGFX_sineRotate>());
        }

        static GameObject Marker(string name, GameObject parent)
        {
            GameObject marker = Scene.Make(name, parent, typeof(ParticleSystem));
            // The amplitude of 0.1 keeps the marker's pulse small next to the 15 used for icon
            // rotation.
            Scene.Add<BGFX_sineScale>(marker, "waveSpeed", 5f, "waveAmplitude", 0.1f);
            return marker;
        }

        static GameObject Menu(string name, GameObject parent, string title)
        {
            GameObject menu = Scene.Make(name, parent, typeof(CanvasGroup));
            Label("Title", menu, title);
            return menu;
        }

        static GameObject Result(string name, GameObject parent)
        {
            GameObject menu = Menu(name, parent, "RESULT");
            GameObject record = Scene.Make("NewRecord", menu);
            Label("Text", record, "NEW RECORD");
            // The NEW RECORD banner starts hidden.
            record.SetActive(false);
            Scene.Add<ResultMobile>(menu, "ui_Score", Label("Result_Score", menu), "ui_Container", Label("Result_Container", menu),
                "ui_RiskBonus", Label("Result_RiskBonus", menu), "ui_ClearBonus", Label("Result_ClearBonus", menu), "ui_Coin", Label("Result_Coin", menu),
                "newRecord", record, "ui_PointP1", Label("Result_PointP1", menu), "ui_PointP2", Label("Result_PointP2", menu));
            return menu;
        }

        // ---- ContainerManager's box prefabs and physic materials ----

        public static void SetContainerManager(ContainerManager cm)
        {
            // kinds holds every IAPCONTAINER value from 0 to Count - 1, then Basic, Item,
            // Item_Mario, GasTank and Rubber a second time. That makes Count + 5 entries, each
            // with its own box prefab.
            IAPCONTAINER[] kinds = Enumerable.Range(0, (int)IAPCONTAINER.Count).Select(i => (IAPCONTAINER)i)
                .Concat(new[] { IAPCONTAINER.Basic, IAPCONTAINER.Item, IAPCONTAINER.Item_Mario, IAPCONTAINER.GasTank, IAPCONTAINER.Rubber }).ToArray();
            // Container is a non-public nested type, so the array is created with
            // Array.CreateInstance of that exact type.
            Type type = typeof(ContainerManager).GetNestedType("Container", BindingFlags.NonPublic);
            Array boxes = Array.CreateInstance(type, kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                object c = Activator.CreateInstance(type);
                Scene.Set(c, "type", kinds[i]);
                Scene.Set(c, "prefab", Box(kinds[i]));
                // Eight materials per kind, named kind_colour; for example, Basic gives Basic_Red
                // through Basic_Grey.
                Scene.Set(c, "normalMats", ColorNames.Select(n => new Material { name = kinds[i] + "_" + n }).ToArray());
                boxes.SetValue(c, i);
            }
            Scene.Set(cm, "containerBoxs", boxes);
            // Three physic materials, in the order Container, Rubber, Tutorial.
            Scene.Set(cm, "physicsMats", new[] { new PhysicMaterial { name = "Container" }, new PhysicMaterial { name = "Rubber" }, new PhysicMaterial { name = "Tutorial" } });
        }

        /// <summary>A container box: a match box (Mario skins) has one model per ColorType up to
        /// DarkGray, any other two models of which Set shows one at random.</summary>
        static ContainerBox Box(IAPCONTAINER kind)
        {
            bool match = kind == IAPCONTAINER.Mario || kind == IAPCONTAINER.Item_Mario;
            // The root is tagged Container and carries a Rigidbody, a Collider and a
            // ParticleSystem.
            var root = new GameObject("Container_" + kind, typeof(Rigidbody), typeof(Collider), typeof(ParticleSystem)) { tag = "Container" };
            // A match box gets six parts, from kind_Red to kind_DarkGray. Any other kind gets
            // kind_Model0 and kind_Model1. Only GasTank parts receive a GasContainer.
            ContainerComponent[] parts = Enumerable.Range(0, match ? 6 : 2)
                .Select(i => Part(kind + "_" + (match ? ColorNames[i] : "Model" + i), root, kind == IAPCONTAINER.GasTank)).ToArray();
            Scene.Add<ContainerBox>(root, "containers", parts, "isMatchContainer", match);
            return Host.MakePrefab(root).GetComponent<ContainerBox>();
        }

        /// <summary>A model of a box: the whole mesh, and its broken pieces (inactive) for
        /// DynamicDesturction.</summary>
        static ContainerComponent Part(string name, GameObject box, bool gasTank)
        {
            GameObject part = Scene.Make(name, box);
            GameObject whole = Scene.Make("Whole", part);
            GameObject broken = Scene.Make("Broken", part);
            // Broken starts inactive and holds two kinematic pieces sharing the mesh NAME +
            // "_Piece".
            broken.SetActive(false);
            MeshRenderer[] pieces = Enumerable.Range(0, 2).Select(i =>
            {
                GameObject piece = Scene.Make("Piece" + i, broken);
                Scene.Add<Rigidbody>(piece, "isKinematic", true);
                return Scene.Mesh(piece, name + "_Piece");
            }).ToArray();
            Scene.Add<ContainerComponent_Broken>(broken, "renders", pieces);
            MeshRenderer rend = Scene.Mesh(whole, name);
            DynamicDesturction destruction = Scene.Add<DynamicDesturction>(part, "whole", whole, "pieces", broken);
            // The gas tank's bomb is the part's own transform, and contanier is its whole-model
            // renderer.
            if (gasTank) Scene.Add<GasContainer>(part, "bomb", part.transform, "contanier", rend);
            return Scene.Add<ContainerComponent>(part, "rend", rend, "broken", destruction);
        }

        // ---- ObjectFactory's prefabs ----

        public static void SetObjectFactory(ObjectFactory factory)
        {
            GameObject storage = Scene.Make("Storage", factory.gameObject);
            // Creates one effect prefab per EffectIndex name, prefixed FX_, in Enum.GetNames
            // order, which follows the constants' values.
            GameObject[] effects = Enum.GetNames(typeof(EffectIndex))
                .Select(n => Host.MakePrefab(new GameObject("FX_" + n, typeof(ParticleSystem), typeof(EffectScript)))).ToArray();
            var popup = new GameObject("ScorePopup", typeof(RectTransform));
            Scene.Add<UI_ScorePopup>(popup, "UI_Text", Scene.Add<Text>(popup));
            Scene.Set(factory, "storage", storage.transform);
            Scene.Set(factory, "InGameEffects", effects);
            // UIEffects holds the single score-popup prefab.
            Scene.Set(factory, "UIEffects", new[] { Host.MakePrefab(popup) });
            // InGameObjects holds ItemBox_Good at index 0 and ItemBox_Bad at index 1; each uses
            // the mesh of its own name.
            Scene.Set(factory, "InGameObjects", new[] { ItemBox("ItemBox_Good"), ItemBox("ItemBox_Bad") });
        }

        static GameObject ItemBox(string name)
        {
            var box = new GameObject(name, typeof(ItemBox));
            Scene.Mesh(box, name);
            return Host.MakePrefab(box);
        }

        // ---- helpers ----


        static Text Label(string name, GameObject parent, string text = "")
        {
            return Scene.Add<Text>(Scene.Make(name, parent), "text", text);
        }
    }
}
