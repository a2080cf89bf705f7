using UnityEngine;
using Quadavik.Game;

/// <summary>
/// Empty component with no data or behaviour.
/// </summary>
public class ContainerTower : MonoBehaviour
{
}
