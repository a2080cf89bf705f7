using UnityEngine;

/// <summary>
/// One container skin in the customize menu, added at runtime; cycles through the five colours.
/// </summary>
public class CustomizeBox : MonoBehaviour
{
    public ChangeType.CONTAINERCOLOR colorType { get; private set; }

    ContainerComponent[] containers;
    bool isMatchContainer;

    public void Init(ContainerComponent[] containers, IAPCONTAINER type, bool isMatchContainer)
    {
        this.containers = containers;
        this.isMatchContainer = isMatchContainer;

        // The parts come from a box clone that was never Set, so they are inited here; a match
        // container's children each keep the colour of their index, as in ContainerBox.Set.
        for (int i = 0; i < containers.Length; i++)
        {
            containers[i].Init(type, isMatchContainer ? (ColorType)i : (ColorType)colorType);
        }

        SetColor();
    }

    public void SwitchEnalbe(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public void SetNextColor()
    {
        colorType = (ChangeType.CONTAINERCOLOR)(((int)colorType + 1) % (int)ColorType.Type_Max);
        SetColor();
    }

    void SetColor()
    {
        // Same rule as ContainerBox.SetColorType: a match container shows only the child whose
        // index is the colour, the others are recoloured.
        for (int i = 0; i < containers.Length; i++)
        {
            if (isMatchContainer)
                containers[i].gameObject.SetActive(i.Equals((int)colorType));
            else
                containers[i].SetColor((ColorType)colorType);
        }
    }
}
