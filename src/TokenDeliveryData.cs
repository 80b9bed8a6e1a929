using UnityEngine;

/// <summary>
/// Data class to define the custom mail delivery elements.
/// </summary>
[System.Serializable]
public class TokenDeliveryData
{
    /// <summary>
    /// Delivery ID
    /// </summary>
    public int id;

    /// <summary>
    /// Earning method of the reward
    /// </summary>
    public enum DeliveryType
    {
        /// <summary>
        /// Serialized as the enum's numeric value, so inserting or reordering members shifts saved
        /// or authored values.
        /// </summary>
        FLAMINGO,
        MAILMAN
    }

    /// <summary>
    /// Earning method of the reward
    /// </summary>
    public DeliveryType deliveryType;

    /// <summary>
    /// Chance for get three times more reward when the ad is shown
    /// </summary>
    public int adChance;

    /// <summary>
    /// Basic reward count
    /// </summary>
    public int tokenNumDefault;

    /// <summary>
    /// Reward count for ad users
    /// </summary>
    public int tokenNumForAd;

    /// <summary>
    /// Cooldown before availability returns
    /// </summary>
    public int cooldown;

    /// <summary>
    /// Time gap between reward offers
    /// </summary>
    public int duration;
}
