/*
 * Subclass whose color setting paints several renderers with one material and skips the base
 * class's Init check.
 */
using UnityEngine;

public class ContainerComponent_Broken : ContainerComponent
{
    [SerializeField] private MeshRenderer[] renders;

    public override void SetColor(ColorType color)
    {
        Material mat = ContainerManager.GetInstance.GetMaterial(iapType, color);
            

        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].material = mat;
        }
    }
}
