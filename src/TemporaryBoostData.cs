using System;

/// <summary>
/// Data class to define the custom boost elements
/// </summary>
[Serializable]
public class TemporaryBoostData : BoostData
{
    /// <summary>
    /// Passive boost duration.
    /// </summary>
    public int duration;
}
