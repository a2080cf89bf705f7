using UnityEngine;

/// <summary>
/// Breaks an object into physics pieces: the whole model is hidden and its broken pieces are shown
/// and left to physics, once.
/// </summary>
public class DynamicDesturction : MonoBehaviour
{
    [SerializeField] GameObject whole;
    [SerializeField] GameObject pieces;

    public void EnableDynamicDestruction()
    {
        // A second call finds the pieces already showing.
        if (pieces.activeSelf)
            return;
        whole.SetActive(false);
        pieces.SetActive(true);
        foreach (Rigidbody piece in pieces.GetComponentsInChildren<Rigidbody>())
            piece.isKinematic = false;
    }
}
