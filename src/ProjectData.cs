using System;

/// <summary>
/// Data class to define the custom project elements.
/// </summary>
[Serializable]
public class ProjectData
{
    /// <summary>
    /// Projects id
    /// </summary>
    public int id;

    /// <summary>
    /// Project's name
    /// </summary>
    public string name;

    /// <summary>
    /// Required room index
    /// </summary>
    public int requirementRoomId;

    /// <summary>
    /// Required room level
    /// </summary>
    public int requirementRoomLevel;

    /// <summary>
    /// Project's goal coin amount
    /// </summary>
    public BigInteger goalCoin;

    /// <summary>
    /// Project's goal time amount n seconds
    /// </summary>
    public int goalTime;

    /// <summary>
    /// Project's reward boost percent
    /// </summary>
    public int rewardPercentage;

    /// <summary>
    /// Character Name
    /// </summary>
    public string character;
}
