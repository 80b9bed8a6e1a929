using UnityEngine;

/// <summary>
/// Marks where the prestige building's effects play.
/// </summary>
public class PrestigeRoomEffects : MonoBehaviour {
}
