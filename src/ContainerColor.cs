/*
 * Applies one material to every MeshRenderer under the assigned parent transform, and keeps the
 * renderer list after the first lookup.
 */
using UnityEngine;

public class ContainerColor : MonoBehaviour
{
    [SerializeField] private Transform parentColor;

    private MeshRenderer[] rens;

    void Awake ()
    {
        rens = parentColor.GetComponentsInChildren<MeshRenderer>();
    }

    public void SetMaterial(Material mat)
    {
        // Covers a SetMaterial call that arrives before Awake has run.
        if (rens == null)
            rens = parentColor.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < rens.Length; i++)
        {
            rens[i].material = mat;
        }
    }
}
