using System.Collections.Generic;
using SWS;
using UnityEngine;

/// <summary>
/// Singleton for the harbour background around the tower: placed on the AR anchor, lit for night
/// rounds, and restored after explosions and landing boxes changed its props. The instance is set in
/// Awake.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
    static BackgroundManager instance;

    [SerializeField] Transform background;
    [SerializeField] StreetLamp[] lamps;

    // How each prop stood before explosions renamed, moved, broke or woke it and trucks were
    // stopped and retagged.
    struct Prop
    {
        public Transform transform;
        public string name, tag;
        public bool active, isKinematic;
        public Vector3 localPosition;
        public Quaternion localRotation;
    }
    List<Prop> props = new List<Prop>();

    public static BackgroundManager GetInstance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        foreach (Transform t in background.GetComponentsInChildren<Transform>(true))
        {
            Rigidbody rigid = t.GetComponent<Rigidbody>();
            props.Add(new Prop { transform = t, name = t.name, tag = t.tag, active = t.gameObject.activeSelf,
                isKinematic = rigid != null && rigid.isKinematic, localPosition = t.localPosition, localRotation = t.localRotation });
        }
    }

    /// <summary>
    /// isMain is true back in the main menu; the lamps are lit only for a HARD round, the night of
    /// GameController.InitDayNight.
    /// </summary>
    public void InitBackground(bool isMain)
    {
        OnRecenter();
        foreach (StreetLamp lamp in lamps)
            lamp.TurnLight(!isMain && GameData.GetInstance.difficult == DIFFICULT.HARD);
        foreach (splineMove truck in background.GetComponentsInChildren<splineMove>())
            truck.StartMove();
    }

    public void OnRevive()
    {
        foreach (Prop prop in props)
        {
            // A prop that destroyed itself (the duck) stays gone.
            if (prop.transform == null)
                continue;
            Transform t = prop.transform;
            t.name = prop.name;
            t.tag = prop.tag;
            t.localPosition = prop.localPosition;
            t.localRotation = prop.localRotation;
            t.gameObject.SetActive(prop.active);
            Rigidbody rigid = t.GetComponent<Rigidbody>();
            if (rigid != null)
                rigid.isKinematic = prop.isKinematic;
        }
        foreach (splineMove truck in background.GetComponentsInChildren<splineMove>())
            truck.StartMove();
        // A broken lamp ignores every call for good: a new StreetLamp takes over its parts.
        for (int i = 0; i < lamps.Length; i++)
        {
            StreetLamp broken = lamps[i], lamp = lamps[i] = broken.gameObject.AddComponent<StreetLamp>();
            lamp.lampMat = broken.lampMat;
            lamp.renderer_lamp = broken.renderer_lamp;
            lamp.renderer_light1 = broken.renderer_light1;
            lamp.renderer_light2 = broken.renderer_light2;
            Destroy(broken);
        }
    }

    /// <summary>
    /// Places the background on the current anchor.
    /// </summary>
    public void OnRecenter()
    {
        if (GameData.GetInstance.anchor != null)
            background.position = GameData.GetInstance.anchor.transform.position;
    }
}
