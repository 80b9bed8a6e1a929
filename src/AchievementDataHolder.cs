/*
 * Scene component that exposes an achievement lookup keyed by achievement name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementDataHolder : MonoBehaviour
{
    public Dictionary<AchievementData.AchievementName, AchievementData> Entries { get; set; }
}
