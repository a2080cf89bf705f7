/*
 * Scene singleton that maps a container type to its prefab and its per-color materials, and picks
 * physics materials. Awake stores the instance, so GetInstance returns null until it has run. When
 * a type or color has no entry, lookups fall back to the first configured prefab or to GameData's
 * material.
 */
using UnityEngine;

public class ContainerManager : MonoBehaviour
{
    static ContainerManager instance;
    public static ContainerManager GetInstance { get { return instance; } }

    [SerializeField] private PhysicMaterial[] physicsMats;
    [SerializeField] private Container[] containerBoxs;

    GameData GD;

    void Awake()
    {
        instance = this;
        GD = GameData.GetInstance;
    }

    [System.Serializable]
    private struct Container
    {
        public IAPCONTAINER type;
        public ContainerBox prefab;
        public Material[] normalMats;
    }

    public ContainerBox GetContainerBox()
    {
        return GetContainerBox(GameData.GetInstance.IapContainer);
    }
    public ContainerBox GetContainerBox(IAPCONTAINER type, bool isForceIAP = false)
    {
        // Starts from the first entry, so an unmatched type still returns a prefab; an empty array
        // throws here.
        ContainerBox prefab = containerBoxs[0].prefab;

        // During the tutorial, Basic replaces the requested type unless the caller forces it.
        if (!isForceIAP)
            type = GameData.GetInstance.isTutorial ? IAPCONTAINER.Basic : type;

        for (int i = 0; i < containerBoxs.Length; i++)
        {
            if (containerBoxs[i].type == type)
            {
                prefab = containerBoxs[i].prefab;
                break;
            }
        }

        return prefab;
    }
        
    public Material GetMaterial(ColorType color)
    {
        return GetMaterial(GameData.GetInstance.IapContainer, color);
    }
    public Material GetMaterial(IAPCONTAINER type, ColorType color)
    {
        Material mat = null;
        // Grey shares the GreyBrown slot, so both colors resolve to the same material index.
        var findColor = color == ColorType.Grey ? ColorType.GreyBrown : color;
        for (int i = 0; i < containerBoxs.Length; i++)
        {
            if (containerBoxs[i].type == type)
            {
                var c = containerBoxs[i];
                int key = (int)findColor;
                // The color's enum value indexes normalMats; a short array or an empty slot leaves
                // mat null for the fallback below.
                if (c.normalMats.Length > key && c.normalMats[key] != null)
                {
                    mat = containerBoxs[i].normalMats[key];
                }
                else
                {
                    break;
                }

                break;
            }
        }

        if (mat == null)
        {
            Debug.Log(string.Format("[ContainerManager] Material \"{0}\" is not setting. please set {0}_{1}",type, findColor));
            mat = GameData.GetInstance.GetMaterialToContainer(findColor);
        }

        return mat;
    }

    public PhysicMaterial GetPhysicMat(Quadavik.Game.ContainerType type)
    {
        // Slot 1 serves Rubber and slot 0 every other type, and slot 2 overrides both during the
        // tutorial, so the array needs at least three entries.
        var mat = type == Quadavik.Game.ContainerType.Rubber ? physicsMats[1] : physicsMats[0];

        mat = GD.isTutorial ? physicsMats[2] : mat;

        return mat;
    }
}
