/*
 * Base for saved states that need to know how much time passed between sessions. It records a
 * device-clock UTC timestamp and a running count of in-game seconds. GetObjectData writes both
 * values, and the serialization constructor that derived classes chain to reads them back.
 */
using System;
using System.Runtime.Serialization;

public abstract class TimeRecorderStateBase : ISerializable
{
    public TimeRecorderStateBase(SerializationInfo info, StreamingContext context)
    {
        RecordedRealTime    = (DateTime)info.GetValue("RecordedRealTime", typeof(DateTime));
        RecordedInGameTime  = (float)info.GetValue("RecordedInGameTime", typeof(float));
    }

    protected TimeRecorderStateBase()
    {
        ResetRecordedTimes();
    }

    public DateTime RecordedRealTime { get; protected set; }
    public float RecordedInGameTime { get; protected set; }

    public float RealTimeSinceLastRecordInSeconds()
    {
        // Uses the device clock, not network time. Example: recorded at 10:00:00 and read at
        // 10:00:30 gives 30; a clock set back gives a negative result.
        return (float)GameClient.GetLocalTime().Subtract(RecordedRealTime).TotalSeconds;
    }

    public void IncrementRecordedInGameTime(float deltaTime)
    {
        // Negative deltas are logged and dropped, so the in-game total never decreases.
        if (deltaTime >= 0.0f)
        {
            RecordedInGameTime += deltaTime;
        }
        else
        {
            AnalyticsManager.LogError(AnalyticsTypes.ErrorSeverity.Debug, "IncrementRecordedInGameTime called with negative deltatime: " + deltaTime);
        }
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("RecordedRealTime", RecordedRealTime);
        info.AddValue("RecordedInGameTime", RecordedInGameTime);
    }

    public void ResetRecordedTimes()
    {
        RecordedRealTime = GameClient.GetLocalTime();
        RecordedInGameTime = 0.0f;
    }
}
