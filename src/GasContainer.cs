/*
 * Recolors its container mesh and uses Unity's SendMessage to ask the bomb object's components to
 * run EnableDynamicDestruction.
 */
using UnityEngine;

public class GasContainer : MonoBehaviour
{
    [SerializeField] private Transform bomb;
    [SerializeField] private MeshRenderer contanier;

    private MeshRenderer[] meshs;
    private Material matRed;

    public void TouchBomb()
    {
        bomb.SendMessage("EnableDynamicDestruction");
    }

    public void SetColor(Material mat)
    {
        contanier.material = mat;
    }
}
