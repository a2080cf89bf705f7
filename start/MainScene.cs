/*
 * Builds the main AR scene in code: it creates GameObjects and hands their components to Scene.Add
 * with field names and values, so each script gets the references a saved scene would give it.
 * Build is the entry point. It fixes the managers' execution order, then creates the root
 * managers, the AR camera, the uGUI canvases, the harbour background, the 3D container-button
 * menus and, last, the loose props. Helper methods return the GameObject, Text or component they
 * create, so callers can nest them straight into the field lists. Each label takes a translation
 * row, or one of the constants Code and NoText.
 */
using System;
using System.Linq;
using System.Reflection;
using Quadavik.XmlData;
using SWS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The game's main (AR) scene as its scene file would hold it: managers, the uGUI
    /// canvases, the AR camera, the harbour background and the 3D container-button menus.</summary>
    public static class MainScene
    {
        /// <summary>
        /// Both sentinels are negative, so Label never adds a TranslationText for them. The
        /// difference is that UIButton, Button and Info still create a label for Code but skip it
        /// entirely for NoText. Any row of 0 or more counts as a translation row.
        /// </summary>
        const int Code = -1, NoText = -2; // a label the code fills; no label
        /// <summary>
        /// The layer indices are looked up once, when the class is first used.
        /// LayerMask.NameToLayer gives -1 for a layer name the project does not define.
        /// </summary>
        static readonly int MenuButton = LayerMask.NameToLayer("MenuButton"), MenuArrow = LayerMask.NameToLayer("MenuArrow");

        public static void Build()
        {
            // The six manager script types go to Host.SetExecutionOrder in this sequence, from
            // MessageManager through TutorialSystem; reordering the arguments changes what is
            // handed over.
            Host.SetExecutionOrder(typeof(MessageManager), typeof(GameDataWorker),
                typeof(GameUIManager), typeof(GameController), typeof(ZoneController), typeof(TutorialSystem));

            Root("MessageManager", typeof(MessageManager));
            GameObject worker = Root("GameDataWorker");
            // ObjectFactory is a child of GameDataWorker. It is filled by
            // Prefabs.SetObjectFactory, which adds a Storage child and the prefab arrays, before
            // it is deactivated. The worker then receives it through objectFactory.
            GameObject factory = Scene.Make("ObjectFactory", worker, typeof(ObjectFactory));
            Prefabs.SetObjectFactory(factory.GetComponent<ObjectFactory>());
            factory.SetActive(false);
            Scene.Add<GameDataWorker>(worker, "objectFactory", factory);
            Audio();
            Root("AchievementAR", typeof(AchievementAR));
            GameObject board = Root("LeaderboardAR");
            GameObject debug = Scene.Make("LeaderboardDebug", board, typeof(Canvas));
            // LeaderboardAR's keyText and score field sit on a debug canvas that is switched off
            // on the next line, so the component holds references to inactive UI.
            Scene.Add<LeaderboardAR>(board, "keyText", Label(debug, "KeyText"), "field", Scene.Add<InputField>(Scene.Make("ScoreField", debug)));
            debug.SetActive(false);
            Root("UnityAdsHelper", typeof(UnityAdsHelper));
            Root("UnityIapHelper", typeof(UnityIapHelper));
            GameObject rate = Root("RateUs", typeof(Canvas));
            GameObject popup = Scene.Make("RateUsPopup", rate, typeof(Image));
            // Both rate-us buttons are unlabelled; the popup's only text, RateUsText, is added
            // later by Props.
            UIButton(popup, "Rate", NoText);
            UIButton(popup, "Later", NoText);
            Scene.Add<RateUs>(rate, "popup", popup);
            // The new ContainerManager component goes straight to Prefabs.SetContainerManager,
            // which fills its box and physic-material arrays through reflection.
            Prefabs.SetContainerManager(Root("ContainerManager", typeof(ContainerManager)).GetComponent<ContainerManager>());
            Root("EventSystem", typeof(EventSystem));

            GameObject ar = Root("ARCoreDevice", typeof(ARSetter));
            // The MainCamera tag is what Unity's Camera.main looks up. Props later finds this
            // object by the name FirstPersonCamera to attach the near trigger and fade sprite.
            Scene.Make("FirstPersonCamera", ar, typeof(Camera)).tag = "MainCamera";
            GameObject helper = Root("ScanHelper");
            // ScanHelper receives the GameObject of the PlaceHelper child, not the renderer that
            // Scene.Mesh returns.
            Scene.Add<ScanHelper>(helper, "helper", Scene.Mesh(Scene.Make("PlaceHelper", helper), "PlaceHelper").gameObject);

            EtcUI();
            ScanUI();
            GameObject fade = Root("FadeUI", typeof(Canvas));
            Scene.Add<SceneMover>(fade, "blind", Scene.Add<Image>(Scene.Make("Blind", fade)));
            MainUI();
            Background();
            Menus();
            // Props must stay last. It finds Harbour (made by Background), FirstPersonCamera and
            // RateUsPopup by name, and GameObject.Find returns only active objects, so those must
            // exist and be active by now.
            Props();
        }

        /// <summary>
        /// Creates a parentless object with the given components added at construction; children
        /// are made with Scene.Make instead.
        /// </summary>
        static GameObject Root(string name, params Type[] components) { return new GameObject(name, components); }

        // ---- managers ----

        static void Audio()
        {
            GameObject go = Root("AudioManager");
            // Creates one placeholder AudioClip for each AudioManager.BGM value from 0 up to, but
            // not including, Count. Each clip is named after its enum member, so BGMs[i] lines up
            // with (AudioManager.BGM)i.
            var bgms = Enumerable.Range(0, (int)AudioManager.BGM.Count).Select(i => new AudioClip { name = ((AudioManager.BGM)i).ToString() }).ToList();
            // Only the Gear source is set to loop. The BGM source comes from the AudioSource added
            // at creation, and storage is a plain child transform.
            Scene.Add<AudioManager>(go, "BGMs", bgms, "myAudio", Scene.Make("BGM", go, typeof(AudioSource)).GetComponent<AudioSource>(),
                "gearSource", Scene.Add<AudioSource>(Scene.Make("Gear", go), "loop", true), "storage", Scene.Make("Storage", go).transform);
            // Adds the pooled ONSP_AudioSource prefab under the name AudioManager loads it by.
            Prefabs.RegisterAudioSource();
        }

        // ---- uGUI ----

        static void EtcUI()
        {
            GameObject etc = Root("EtcUI", typeof(Canvas));
            GameObject loading = Scene.Make("Loading", etc, typeof(Image));
            // Row 45 makes the loading text translated. GotCoinText, below, keeps the default Code
            // and is left for code to fill.
            Label(loading, "LoadingText", 45);
            GameObject got = Scene.Make("GotCoin", etc, typeof(Image));
            Scene.Add<EtcUIManager>(etc, "blocker", Scene.Make("Blocker", etc, typeof(Image)), "loading", loading,
                "vignette", Scene.Make("Vignette", etc, typeof(Image)), "gotCoin", got, "gotCoinText", Label(got, "GotCoinText"));
        }

        static void ScanUI()
        {
            GameObject scan = Root("ScanUI", typeof(Canvas));
            GameObject panel = Scene.Make("ScanPanel", scan);
            // The scanning image and the percent label (Code) are code-driven. scanState1 is
            // passed as the GameObject of a translated text on row 44, while scanState2 and
            // scanState3 are plain images.
            Scene.Add<ScanUIManager>(scan, "panel", panel, "scannigImage", Scene.Add<Image>(Scene.Make("ScanImage", panel)),
                "persentText", Label(panel, "ScanPercent"), "scanState1", Label(panel, "ScanState1", 44).gameObject,
                "scanState2", Scene.Make("ScanState2", panel, typeof(Image)), "scanState3", Scene.Make("ScanState3", panel, typeof(Image)));
        }

        /// <summary>MainUIManager's canvas: resultMenus [Main, BuyCoin, TutorialPopup]. Its buttons'
        /// onClick calls go to MainUI (MainUIManager) and CoinDisplay (UserCoinDisplay).</summary>
        static void MainUI()
        {
            GameObject ui = Root("MainUI", typeof(Canvas));
            GameObject main = Scene.Make("MainMenuUI", ui);
            GameObject coin = Scene.Make("CoinDisplay", main, typeof(ParticleSystem));
            // The particle field reads the ParticleSystem added to CoinDisplay itself, not to a
            // child.
            Scene.Add<UserCoinDisplay>(coin, "coinText", Label(coin, "UI_Coin"), "paticleGetCoin", coin.GetComponent<ParticleSystem>());
            UIButton(coin, "AddCoin", NoText);
            // The RemoveAds button is kept so it can be handed to MainUIManager as removeADS.
            GameObject removeAds = UIButton(main, "RemoveAds", 35);
            UIButton(main, "FreeCoins", 36);
            UIButton(main, "Scan", NoText);
            GameObject egg = Scene.Make("Egg", main, typeof(Image), typeof(Animation));

            GameObject buy = Scene.Make("BuyCoinPopup", ui, typeof(Image));
            // Builds three offers, for i = 0, 1 and 2. Each button gets a Menu_BuyCoins with its
            // own index and two code-filled labels; for example, i = 1 gives CoinOffer1Button with
            // CoinAmount1 and Price1.
            for (int i = 0; i < 3; i++)
            {
                GameObject offer = UIButton(buy, "CoinOffer" + i, NoText);
                Scene.Add<Menu_BuyCoins>(offer, "index", i, "priceOfCoin", Label(offer, "CoinAmount" + i), "priceOfMoney", Label(offer, "Price" + i));
            }
            UIButton(buy, "CloseBuyCoin", 4);

            GameObject tutorial = Scene.Make("TutorialPopup", ui, typeof(Image));
            Label(tutorial, "TutorialQuestion", 16);
            UIButton(tutorial, "Yes", 17);
            UIButton(tutorial, "No", 18);
            // The array order fixes resultMenus[0] as the main menu, [1] as the buy-coin popup and
            // [2] as the tutorial popup.
            Scene.Add<MainUIManager>(ui, "resultMenus", new[] { main, buy, tutorial }, "removeADS", removeAds, "eggAni", egg.GetComponent<Animation>());
        }

        /// <summary>
        /// Makes an object named NAME + "Button" with an Image, plus a child NAME + "Text" unless
        /// row is NoText. For example, UIButton(main, "FreeCoins", 36) gives FreeCoinsButton
        /// holding FreeCoinsText on translation row 36.
        /// </summary>
        static GameObject UIButton(GameObject parent, string name, int row)
        {
            GameObject b = Scene.Make(name + "Button", parent, typeof(Image));
            if (row != NoText) Label(b, name + "Text", row);
            return b;
        }

        /// <summary>
        /// Every label gets a Text. Only a row of 0 or more also gets a TranslationText with that
        /// textNum and TextType.Other, so Code labels stay for code to fill.
        /// </summary>
        static Text Label(GameObject parent, string name, int row = Code)
        {
            GameObject go = Scene.Make(name, parent);
            Text text = Scene.Add<Text>(go);
            if (row >= 0) Scene.Add<TranslationText>(go, "textNum", row, "type", TextType.Other);
            return text;
        }


        /// <summary>The scripts that no code calls, where the scene would hold them: harbour props, the
        /// rate-us popup's label, the legacy popups, controller guides, loading and fade.</summary>
        static void Props()
        {
            GameObject harbour = GameObject.Find("Harbour"), camera = GameObject.Find("FirstPersonCamera");
            // The rate-us text is set directly in English. With the default row Code, it gets no
            // TranslationText.
            Label(GameObject.Find("RateUsPopup"), "RateUsText").text = "Enjoying Container Tower? Rate us!";

            // The AR camera's near trigger fades props it comes close to; the fade's black sprite.
            Scene.Add<Collider>(Scene.Make("NearCollider", camera), "isTrigger", true);
            // The alpha is zero, so the black sprite starts fully transparent.
            Scene.Add<SpriteRenderer>(Scene.Make("BlackFade", camera), "color", new Color(0, 0, 0, 0));

            GameObject warehouse = Prop(harbour, "Warehouse", new Vector3(-20, 0, -10));
            // The warehouse body and its roof renderer are passed together, so both are listed in
            // hideTogether.
            Scene.Add<HideWhenNearCamera>(warehouse, "hideTogether", new Renderer[] { Scene.Mesh(warehouse, "Warehouse"), Scene.Mesh(Scene.Make("Roof", warehouse), "WarehouseRoof") });
            GameObject beacon = Scene.Make("Beacon", Prop(harbour, "Lighthouse", new Vector3(25, 0, 25)));
            Scene.Mesh(beacon, "LighthouseBeacon");
            // The vector (0, 2, 0) has only a Y component, so the beacon turns about the vertical
            // axis alone.
            Scene.Add<Rotate>(beacon, "RotationVector3", new Vector3(0, 2, 0));
            GameObject chimney = Prop(harbour, "Chimney", new Vector3(-25, 0, 20));
            // The chimney's ParticlePause gets pauseAfter 3. The Smoke particle system is made as
            // a child on the next line.
            Scene.Add<ParticlePause>(chimney, "pauseAfter", 3f);
            Scene.Make("Smoke", chimney, typeof(ParticleSystem));
            GameObject bomb = Prop(harbour, "TimeBomb", new Vector3(15, 0, -20));
            // The bomb's timer text lives on its own Canvas child of the bomb. The label is
            // code-filled.
            Scene.Add<TimeBomb>(bomb, "UIText_BombTime", Label(Scene.Make("BombCanvas", bomb, typeof(Canvas)), "BombTimer"));

            // The cast selects the Scene.Make overload that takes a Transform parent, here given
            // none. The same cast is used for the guide, loading and fade canvases below.
            GameObject popups = Scene.Make("PopupUI", (Transform)null, typeof(Canvas));
            GameObject achieve = Scene.Make("AchievementPopup", popups, typeof(Image), typeof(ParticleSystem));
            Scene.Add<UI_AchievementPopup>(achieve, "UIText_Content", Label(achieve, "AchievementName"), "UIText_anyKey", Label(achieve, "AnyKey"),
                "UI_AchievementImage", Scene.Add<Image>(Scene.Make("AchievementIcon", achieve)), "fireworksParticle", achieve.GetComponent<ParticleSystem>(),
                "Sprite_Achievements", Enumerable.Range(0, (int)ACHIEVEMENT.Count).Select(i => new Sprite { name = ((ACHIEVEMENT)i).ToString() }).ToArray());
            GameObject message = Scene.Make("MessagePopup", popups, typeof(Image));
            Scene.Add<UI_MessagePopup>(message, "UIText_Title", Label(message, "MessageTitle"), "UIText_Content", Label(message, "MessageContent"));

            GameObject guides = Scene.Make("ControllerGuideUI", (Transform)null, typeof(Canvas));
            GameObject xbox = Scene.Make("XboxGuide", guides, typeof(ParticleSystem));
            // Each guide is an Image child made by Guide. Both controller guides read the
            // ParticleSystem on their own object.
            Scene.Add<UI_XboxController>(xbox, "Guide_X", Guide(xbox, "Guide_X"), "Guide_LS", Guide(xbox, "Guide_LS"), "Guide_RT", Guide(xbox, "Guide_RT"),
                "Guide_RB", Guide(xbox, "Guide_RB"), "GuideParticle", xbox.GetComponent<ParticleSystem>());
            GameObject remote = Scene.Make("RemoteGuide", guides, typeof(ParticleSystem));
            Scene.Add<UI_RemoteController>(remote, "Guide_Touchpad", Guide(remote, "Guide_Touchpad"), "Guide_TouchpadPress", Guide(remote, "Guide_TouchpadPress"),
                "GuideParticle", remote.GetComponent<ParticleSystem>());

            GameObject loading = Scene.Make("SceneLoading", (Transform)null, typeof(Canvas));
            Scene.Add<SceneLoading>(loading, "loadingText", Label(loading, "SceneLoadingText"));
            Scene.Make("FullScreenFade", (Transform)null, typeof(FullScreenFadeAnimation));
        }

        /// <summary>A harbour prop with a collider (no rigidbody: explosions do not move it).</summary>
        static GameObject Prop(GameObject harbour, string name, Vector3 position)
        {
            // This three-argument overload places a prop under harbour with only a Collider. The
            // six-argument overload below also sets the tag, layer, trigger flag and mesh.
            GameObject go = Scene.Make(name, harbour, typeof(Collider));
            go.transform.localPosition = position;
            return go;
        }

        static GameObject Guide(GameObject parent, string name) { return Scene.Make(name, parent, typeof(Image)); }

        // ---- the harbour ----

        static void Background()
        {
            GameObject manager = Root("BackgroundManager");
            GameObject harbour = Scene.Make("Harbour", manager);
            // Ground keeps a solid collider tagged Ground on layer GroundFixed. Water and Sky are
            // triggers, and Sky sits on Ignore Raycast.
            Prop(harbour, "Ground", "Ground", "GroundFixed", false, Vector3.zero);
            Prop(harbour, "Water", "Water", "Water", true, new Vector3(0, -1, 30));
            Prop(harbour, "Sky", "Sky", "Ignore Raycast", true, new Vector3(0, 100, 0));
            // The two trucks cross the harbour in opposite directions: Truck1 from x = -30 to 30
            // at z = 15, and Truck2 from 30 to -30 at z = -15.
            Truck(harbour, "Truck1", new Vector3(-30, 0, 15), new Vector3(30, 0, 15));
            Truck(harbour, "Truck2", new Vector3(30, 0, -15), new Vector3(-30, 0, -15));
            Breakable(harbour, "CargoStack", "Ground", new Vector3(20, 0, 0));
            StreetLamp[] lamps = { Lamp(harbour, "StreetLamp1", new Vector3(-10, 0, 10)), Lamp(harbour, "StreetLamp2", new Vector3(10, 0, 10)) };
            // Unlike the breakables and lamps, the duck's Rigidbody keeps Unity's default of not
            // kinematic.
            GameObject duck = Scene.Make("Duck", harbour, typeof(Collider), typeof(Rigidbody), typeof(Duck));
            duck.transform.localPosition = new Vector3(5, 0, 30);
            Scene.Mesh(duck, "Duck");
            // BackgroundManager gets the harbour transform and both lamps in the order they were
            // built.
            Scene.Add<BackgroundManager>(manager, "background", harbour.transform, "lamps", lamps);
        }

        static GameObject Prop(GameObject parent, string name, string tag, string layer, bool trigger, Vector3 position)
        {
            GameObject go = Scene.Make(name, parent);
            go.tag = tag;
            // The layer is looked up on every call; an undefined name yields -1.
            go.layer = LayerMask.NameToLayer(layer);
            go.transform.localPosition = position;
            Scene.Add<Collider>(go, "isTrigger", trigger);
            // The mesh is named after the object, so Water gets the mesh Water.
            Scene.Mesh(go, name);
            return go;
        }

        /// <summary>A prop that explosions break: its whole model and its (hidden) pieces.</summary>
        static GameObject Breakable(GameObject parent, string name, string tag, Vector3 position)
        {
            GameObject go = Scene.Make(name, parent, typeof(Collider));
            go.tag = tag;
            go.transform.localPosition = position;
            // The parent body is kinematic.
            Scene.Add<Rigidbody>(go, "isKinematic", true);
            // Whole holds the intact model. Pieces holds two kinematic parts sharing the mesh NAME
            // + "_Piece", and it starts inactive. Both are handed to DynamicDesturction.
            GameObject whole = Scene.Make("Whole", go);
            Scene.Mesh(whole, name);
            GameObject pieces = Scene.Make("Pieces", go);
            for (int i = 0; i < 2; i++)
            {
                GameObject piece = Scene.Make("Piece" + i, pieces, typeof(Collider));
                Scene.Add<Rigidbody>(piece, "isKinematic", true);
                Scene.Mesh(piece, name + "_Piece");
            }
            pieces.SetActive(false);
            Scene.Add<DynamicDesturction>(go, "whole", whole, "pieces", pieces);
            return go;
        }

        static void Truck(GameObject harbour, string name, Vector3 from, Vector3 to)
        {
            GameObject path = Scene.Make(name + "Path", harbour);
            // Builds three waypoints: start, midpoint and end. For Truck1 these are (-30,0,15),
            // then (-30+30)/2 = 0 giving (0,0,15), then (30,0,15). Each is a Point child of the
            // path object.
            Transform[] points = new[] { from, (from + to) / 2, to }.Select((p, i) =>
            {
                Transform t = Scene.Make("Point" + i, path).transform;
                t.localPosition = p;
                return t;
            }).ToArray();
            // The truck itself is a Breakable tagged GroundTruck, placed at the first waypoint and
            // moved by splineMove at speed 3.
            Scene.Add<splineMove>(Breakable(harbour, name, "GroundTruck", from), "waypoints", points, "speed", 3f);
        }

        static StreetLamp Lamp(GameObject parent, string name, Vector3 position)
        {
            GameObject lamp = Scene.Make(name, parent, typeof(Collider));
            lamp.transform.localPosition = position;
            Scene.Add<Rigidbody>(lamp, "isKinematic", true);
            // lampMat holds [Off, On], in that order. The lamp body starts with the StreetLamp_Off
            // mesh, and both light children use the LampLight mesh.
            return Scene.Add<StreetLamp>(lamp, "lampMat", new[] { new Material { name = "StreetLamp_Off" }, new Material { name = "StreetLamp_On" } },
                "renderer_lamp", Scene.Mesh(lamp, "StreetLamp_Off"), "renderer_light1", Scene.Mesh(Scene.Make("Light1", lamp), "LampLight"),
                "renderer_light2", Scene.Mesh(Scene.Make("Light2", lamp), "LampLight"));
        }

        // ---- the 3D menus (MenuManager.main: children 0..4) ----

        static void Menus()
        {
            GameObject manager = Root("MenuManager");
            // The five menus are created as children of Main in this order: main, single play,
            // multiplayer, customize, option.
            GameObject main = Scene.Make("Main", manager);

            GameObject m = Menu(main, "Menu_Main");
            // These buttons use translation rows 0, 1, 2, 3, 23, 24 and 6. Four sit in a column at
            // x = 0 from y = 12 down to -6 in steps of 6. Trophy and Leaderboard stand side by
            // side at y = -12, and Quit is at -18.
            Scene.Add<Menu_Main>(m, "containerButtons", new[] {
                Plain(m, "Button_Single", 0, 12, 0), Plain(m, "Button_Multi", 0, 6, 1), Plain(m, "Button_Customize", 0, 0, 2),
                Plain(m, "Button_Options", 0, -6, 3), Plain(m, "Button_Trophy", -10, -12, 23), Plain(m, "Button_Leaderboard", 10, -12, 24),
                Plain(m, "Button_Quit", 0, -18, 6) });

            GameObject single = Menu(main, "Menu_SinglePlay");
            UI_ContainerButton[] stages = Enumerable.Range(0, 9).Select(i => Stage(single, i)).ToArray();
            UI_ContainerButton play = Plain(single, "Button_Play", 10, -12, Code);
            UI_ContainerButton stageBoard = Plain(single, "Button_Leaderboard_Stage", 0, -12, 24);
            UI_ContainerButton back = Plain(single, "Button_Back", -10, -12, 4);
            // containerButtons holds the nine stages at indices 0 to 8, then Play at 9, the stage
            // leaderboard at 10 and Back at 11. Play's text is code-filled.
            Scene.Add<Menu_SinglePlay>(single, "containerButtons", stages.Concat(new[] { play, stageBoard, back }).ToArray(),
                "menuStage", StageInfo(single, true), "playButton", play, "backButton", back.gameObject);

            GameObject multi = Menu(main, "Menu_Multiplayer");
            UI_ContainerButton multiPlay = Plain(multi, "Button_Play", 0, -6, 5);
            // The Container selector's text is code-filled. The Mode selector has no UI_Text;
            // instead it holds three translated mode labels.
            GameObject container = Arrows(multi, "Button_Container", 0, 6, Code, "LR");
            GameObject mode = Arrows(multi, "Button_Mode", 0, 0, NoText, "LR");
            // The rows are 37 + i, so Easy is 37, Normal 38 and Hard 39.
            GameObject[] modes = new[] { "Easy", "Normal", "Hard" }.Select((n, i) => Label(mode, "Mode_" + n, 37 + i).gameObject).ToArray();
            Scene.Add<Menu_Multiplayer>(multi, "containerButtons", new[] { multiPlay, Scene.Add<UI_ContainerButton>(container),
                Scene.Add<UI_ContainerButton>(mode), Plain(multi, "Button_LocalBack", 0, -12, 4) }, "menuStage", StageInfo(multi, false), "gameModes", modes);

            GameObject custom = Menu(main, "Menu_Customize");
            // The sides "LRC" give colliders ColliderL, ColliderR and ColliderC. arrowL and arrowR
            // are then found by those exact names, so Arrows' "Collider" + side naming must stay
            // as it is.
            GameObject skin = Arrows(custom, "Button_Skin", 0, 0, Code, "LRC");
            // Button is used rather than Plain because Menu_Customize needs the buy button's
            // GameObject. Its UI_Price label sits beside the UI_Text on row 8.
            GameObject buy = Button(custom, "Button_Buy", 0, -6, 8);
            Scene.Add<Menu_Customize>(custom, "containerButtons", new[] { Scene.Add<UI_ContainerButton>(skin), Scene.Add<UI_ContainerButton>(buy),
                Plain(custom, "Button_Back", 0, -12, 4) }, "parentContainers", Scene.Make("Containers", custom).transform,
                "priceText", Label(buy, "UI_Price"), "buyButton", buy,
                "arrowL", skin.transform.Find("ColliderL").gameObject, "arrowR", skin.transform.Find("ColliderR").gameObject);

            GameObject option = Menu(main, "Menu_Option");
            GameObject panel = Scene.Make("OptionPanel", option);
            GameObject bgm = Arrows(panel, "Button_BGMVolume", 0, 12, 10, "LR");
            GameObject se = Arrows(panel, "Button_SEVolume", 0, 6, 11, "LR");
            GameObject graphic = Arrows(panel, "Button_Graphic", 0, 0, Code, "LR");
            GameObject language = Arrows(panel, "Button_Language", 0, -6, Code, "LR");
            // The graphics and language buttons show a code-filled UI_Text plus a translated
            // UI_Label, on rows 12 and 13.
            Label(graphic, "UI_Label", 12);
            Label(language, "UI_Label", 13);
            Plain(panel, "Button_RestorePurchase", -10, -12, 9);
            Plain(panel, "Button_Credits", 10, -12, 7);
            GameObject credit = Scene.Make("Panel_Credit", panel);
            Label(credit, "CreditText", 7);
            // The credits panel starts hidden.
            credit.SetActive(false);
            Scene.Add<Menu_Option>(option, "containerButtons", new[] { Scene.Add<UI_ContainerButton>(bgm), Scene.Add<UI_ContainerButton>(se),
                Scene.Add<UI_ContainerButton>(graphic), Scene.Add<UI_ContainerButton>(language), Plain(panel, "Button_Back", 0, -18, 4) },
                "volumeBGM", Scene.Add<Slider>(Scene.Make("Slider", bgm)), "volumeSE", Scene.Add<Slider>(Scene.Make("Slider", se)), "Panel_Credit", credit);

            GameObject shadow = Scene.Make("ShadowPlane", manager);
            Scene.Mesh(shadow, "ShadowPlane");
            // gamePrefab is the round prefab built by Prefabs.Game.
            Scene.Add<MenuManager>(manager, "main", main, "gamePrefab", Prefabs.Game(), "shadowPlane", shadow);
        }

        static GameObject Menu(GameObject main, string name) { return Scene.Make(name, main, typeof(CanvasGroup)); }

        /// <summary>A 3D container button: UI_Selection (Image below it), UI_Lock (Image), Container
        /// (MeshRenderer), UI_Text (Text) unless NoText, and the tap collider on layer MenuButton.</summary>
        static GameObject Button(GameObject menu, string name, float x, float y, int row, bool collider = true)
        {
            GameObject b = Scene.Make(name, menu);
            b.transform.localPosition = new Vector3(x, y, 0);
            Scene.Add<Image>(Scene.Make("Image", Scene.Make("UI_Selection", b)));
            Scene.Add<Image>(Scene.Make("UI_Lock", b));
            // Substring drops the first seven characters, whatever they are; for example,
            // "Button_Quit" gives the mesh Container_Quit. A name shorter than seven characters
            // would make Substring throw.
            Scene.Mesh(Scene.Make("Container", b), "Container_" + name.Substring("Button_".Length));
            if (row != NoText) Label(b, "UI_Text", row);
            // Only buttons made with collider true get the MenuButton tap collider. Arrows passes
            // false and adds its own MenuArrow colliders.
            if (collider) Scene.Make("Collider", b, typeof(Collider)).layer = MenuButton;
            return b;
        }

        static UI_ContainerButton Plain(GameObject menu, string name, float x, float y, int row)
        {
            return Scene.Add<UI_ContainerButton>(Button(menu, name, x, y, row));
        }

        /// <summary>An arrow button: UI_Arrows text and colliders ColliderL/R(/C) on layer MenuArrow.</summary>
        static GameObject Arrows(GameObject menu, string name, float x, float y, int row, string sides)
        {
            GameObject b = Button(menu, name, x, y, row, false);
            Scene.Add<Text>(Scene.Make("UI_Arrows", b));
            // Adds one collider per character of sides. For example, "LR" gives ColliderL and
            // ColliderR.
            foreach (char side in sides) Scene.Make("Collider" + side, b, typeof(Collider)).layer = MenuArrow;
            return b;
        }

        /// <summary>Stage button i = GameData.ModeIndex(difficulty, mode), difficulty-major.</summary>
        static UI_ContainerButton Stage(GameObject menu, int i)
        {
            // Lays the stages out in a 3×3 grid. x = (i % 3 - 1) * 8 gives -8, 0 or 8. y = 18 - i
            // / 3 * 8, with integer division, gives 18, 10 or 2. For example, i = 5 gives x = 8, y
            // = 10. NoText skips UI_Text, and UI_Level is added below instead.
            GameObject b = Button(menu, "Button_Stage" + i, (i % 3 - 1) * 8, 18 - i / 3 * 8, NoText);
            // Container and UI_Lock are found by the child names Button created. The level label
            // is code-filled.
            return Scene.Add<UI_ModeButton>(b, "menuContainers", b.transform.Find("Container").GetComponent<MeshRenderer>(),
                "sineRotate", Scene.Add<BGFX_sineRotate>(b, "waveSpeed", 5f, "waveAmplitude", 15f), "UI_Lock", b.transform.Find("UI_Lock").GetComponent<Image>(), "tex_Level", Label(b, "UI_Level"));
        }

        /// <summary>The stage info panel (Menu_Stage) of the single-play or multiplayer menu.</summary>
        static Menu_Stage StageInfo(GameObject menu, bool single)
        {
            GameObject p = Scene.Make("StageInfo", menu);
            // Six sprites: the three normal stage images, then the three Hard ones.
            Sprite[] sprites = new[] { "Basic", "Explosive", "Mixed", "Basic_Hard", "Explosive_Hard", "Mixed_Hard" }.Select(n => new Sprite { name = "Stage_" + n }).ToArray();
            GameObject[] colors = new[] { "Easy", "Normal", "Hard" }.Select(n => Scene.Make("Color_" + n, p, typeof(Image))).ToArray();
            return Scene.Add<Menu_Stage>(p, "spr_MainImages", sprites, "isSingle", single, "mainImage", Scene.Add<Image>(Scene.Make("StageImage", p)),
                "modeName", Label(p, "StageModeName"), "coinInfo", Info(p, "Coin", 15), "scoreInfo", Info(p, "Score", 14),
                "multiplierInfo", Info(p, "Multiplier", NoText), "colors", colors);
        }

        static object Info(GameObject parent, string name, int row)
        {
            GameObject obj = Scene.Make(name + "Info", parent);
            if (row != NoText) Label(obj, name + "Label", row);
            // Menu_Stage.Info is a non-public nested type, so it is created and filled through
            // reflection and returned as object. If the nested name changes, GetNestedType returns
            // null and Activator.CreateInstance throws.
            object info = Activator.CreateInstance(typeof(Menu_Stage).GetNestedType("Info", BindingFlags.NonPublic));
            Scene.Set(info, "obj", obj);
            Scene.Set(info, "text", Label(obj, name + "Value"));
            return info;
        }
    }
}
