/*
 * Moves the MenuManager singleton's object to a set position at start.
 */
using UnityEngine;

public class StartGameInEditor : MonoBehaviour
{
    [SerializeField] private Vector3 pos;

    void Start ()
    {
        MenuManager.GetInstance.transform.position = pos;
    }
}
