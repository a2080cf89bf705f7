using UnityEngine;

/// <summary>
/// Base of the scene UI managers: Awake runs OnAwake (where each sets its instance) and Start runs
/// OnStart.
/// </summary>
public abstract class UIManager : MonoBehaviour
{
    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    protected virtual void OnAwake() { }
    protected virtual void OnStart() { }
}
