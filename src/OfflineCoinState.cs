/*
 * Saves a single coin amount, coinReward, under the "coinReward" key; a fresh instance starts at
 * zero.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;

[Serializable]
public class OfflineCoinState : ISerializable
{
    public BigInteger coinReward = new BigInteger(0);

    public OfflineCoinState()
    {

    }

    public OfflineCoinState(SerializationInfo info, StreamingContext context)
    {
        this.coinReward = (BigInteger)info.GetValue("coinReward", typeof(BigInteger));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("coinReward", coinReward);
    }
}
