/*
 * Tracks one temporary boost: the parameter it targets, its percentage and duration, and how long
 * it has run. The class round-trips through ISerializable under fixed keys, so the elapsed time
 * and started flag survive a save. Update adds each frame's Time.deltaTime, and GetElapsedTime
 * reports the total only after StartEffect has marked the boost as started.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class TemporaryBoostState : ISerializable
{
    public TemporaryBoostState(SerializationInfo info, StreamingContext context)
    {
        // GetObjectData stores the enum with its own type, so it is read back the same way. The
        // key names must match on both sides.
        TargetParameter = (BoostData.TargetParameter)((int)info.GetValue("TargetParameter", typeof(BoostData.TargetParameter)));
        Percentage      = (int)info.GetValue("Percentage", typeof(int));
        Duration        = (float)info.GetValue("Duration", typeof(float));
        ElapsedTime     = (float)info.GetValue("ElapsedTime", typeof(float));
        Started         = (bool)info.GetValue("Started", typeof(bool));
    }

    /// <summary>
    /// Used when no parameter is given; TargetParameter, Percentage and Duration keep their default
    /// values.
    /// </summary>
    public TemporaryBoostState()
    {
        ElapsedTime = 0f;
        Started = false;
    }

    public TemporaryBoostState(BoostData.TargetParameter targetParameter, int percentage, float duration)
    {
        TargetParameter = targetParameter;
        Percentage      = percentage;
        Duration        = duration;
        ElapsedTime     = 0f;
        Started         = false;
    }

    public BoostData.TargetParameter TargetParameter { get; private set; }
    public int Percentage { get; private set; }
    public float Duration { get; private set; }

    public bool HasStarted { get { return Started; } }

    public void StartEffect()
    {
        Started = true;
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("TargetParameter", TargetParameter, typeof(BoostData.TargetParameter));
        info.AddValue("Percentage", Percentage, typeof(int));
        info.AddValue("Duration", Duration, typeof(float));
        info.AddValue("ElapsedTime", ElapsedTime, typeof(float));
        info.AddValue("Started", Started, typeof(bool));
    }

    private float ElapsedTime;
    private bool  Started;

    public void Update()
    {
        // Nothing here stops at Duration; the owner decides when the boost ends.
        ElapsedTime += Time.deltaTime;
    }

    public float GetElapsedTime()
    {
        return HasStarted ? ElapsedTime : 0f;
    }

    public string GetDisplayName()
    {
        return TargetParameter.ToFriendlyString();
    }
}
