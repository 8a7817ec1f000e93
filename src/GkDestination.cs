using UnityEngine;

/// <summary>
/// Marks an area where no room may be placed; GkTrigger counts an overlap with it like one with
/// another room.
/// </summary>
public class GkDestination : MonoBehaviour
{
}
