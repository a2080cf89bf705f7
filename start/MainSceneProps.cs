using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The main scene's scripts that no code calls, where the scene would hold them: harbour
    /// props, the rate-us popup's label, the legacy popups, controller guides, loading and fade.</summary>
    public static class MainSceneProps
    {
        public static void Build()
        {
            GameObject harbour = GameObject.Find("Harbour"), camera = GameObject.Find("FirstPersonCamera");
            Label(GameObject.Find("RateUsPopup"), "RateUsText", "Enjoying Container Tower? Rate us!");

            // The AR camera's near trigger fades props it comes close to; the fade's black sprite.
            Scene.Add<Collider>(Scene.Make("NearCollider", camera), "isTrigger", true);
            Scene.Add<SpriteRenderer>(Scene.Make("BlackFade", camera), "color", new Color(0, 0, 0, 0));

            GameObject warehouse = Prop(harbour, "Warehouse", new Vector3(-20, 0, -10));
            Scene.Add<HideWhenNearCamera>(warehouse, "hideTogether", new Renderer[] { Mesh(warehouse, "Warehouse"), Mesh(Scene.Make("Roof", warehouse), "WarehouseRoof") });
            GameObject beacon = Scene.Make("Beacon", Prop(harbour, "Lighthouse", new Vector3(25, 0, 25)));
            Mesh(beacon, "LighthouseBeacon");
            Scene.Add<Rotate>(beacon, "RotationVector3", new Vector3(0, 2, 0));
            GameObject chimney = Prop(harbour, "Chimney", new Vector3(-25, 0, 20));
            Scene.Add<ParticlePause>(chimney, "pauseAfter", 3f);
            Scene.Make("Smoke", chimney, typeof(ParticleSystem));
            GameObject bomb = Prop(harbour, "TimeBomb", new Vector3(15, 0, -20));
            Scene.Add<TimeBomb>(bomb, "UIText_BombTime", Label(Scene.Make("BombCanvas", bomb, typeof(Canvas)), "BombTimer"));

            GameObject popups = Scene.Make("PopupUI", (Transform)null, typeof(Canvas));
            GameObject achieve = Scene.Make("AchievementPopup", popups, typeof(Image), typeof(ParticleSystem));
            Scene.Add<UI_AchievementPopup>(achieve, "UIText_Content", Label(achieve, "AchievementName"), "UIText_anyKey", Label(achieve, "AnyKey"),
                "UI_AchievementImage", Scene.Add<Image>(Scene.Make("AchievementIcon", achieve)), "fireworksParticle", achieve.GetComponent<ParticleSystem>(),
                "Sprite_Achievements", Enumerable.Range(0, (int)ACHIEVEMENT.Count).Select(i => new Sprite { name = ((ACHIEVEMENT)i).ToString() }).ToArray());
            GameObject message = Scene.Make("MessagePopup", popups, typeof(Image));
            Scene.Add<UI_MessagePopup>(message, "UIText_Title", Label(message, "MessageTitle"), "UIText_Content", Label(message, "MessageContent"));

            GameObject guides = Scene.Make("ControllerGuideUI", (Transform)null, typeof(Canvas));
            GameObject xbox = Scene.Make("XboxGuide", guides, typeof(ParticleSystem));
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
            GameObject go = Scene.Make(name, harbour, typeof(Collider));
            go.transform.localPosition = position;
            return go;
        }

        static MeshRenderer Mesh(GameObject go, string material)
        {
            return Scene.Add<MeshRenderer>(go, "sharedMaterial", new Material { name = material });
        }

        static Text Label(GameObject parent, string name, string text = "")
        {
            return Scene.Add<Text>(Scene.Make(name, parent), "text", text);
        }

        static GameObject Guide(GameObject parent, string name) { return Scene.Make(name, parent, typeof(Image)); }
    }
}
