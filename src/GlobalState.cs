/*
 * Carries flags and counters that span playthroughs: the restart request read by GameState.Load,
 * the first-playthrough and tutorial flags, a session count and the playthrough index.
 */
using System.Runtime.Serialization;
using System;

[Serializable]
public class GlobalState : ISerializable
{
    public bool restartGameOnLoad = false;
    public bool isFirstPlaythrough = true;
    public bool isTutorialCompleted;
    public int sessionIndex = 1;
    /// <summary>
    /// Starts at 1; a restart copies it over from the old save and then adds one.
    /// </summary>
    public int currentPlayThroughIndex = 1;

    public GlobalState()
    {

    }

    public GlobalState(SerializationInfo info, StreamingContext context)
    {
        isFirstPlaythrough = (bool)info.GetValue("isFirstPlaythrough", typeof(bool));
        restartGameOnLoad = (bool)info.GetValue("restartGameOnLoad", typeof(bool));
        isTutorialCompleted = (bool)info.GetValue("isTutorialCompleted", typeof(bool));
        sessionIndex = (int)info.GetValue("sessionIndex", typeof(int));

        // Each load after the tutorial is done counts as a new session, and the raised value is
        // written on the next save. Example: a save holding 4 loads as 5.
        if (isTutorialCompleted)
        {
            sessionIndex++;
        }

        // Saves older than 102 lack this key, so they start at playthrough 1. The key is looked for,
        // since GameState's constructor, which sets serializationVersion, runs after this one.
        foreach (SerializationEntry entry in info)
            if (entry.Name == "currentPlayThroughIndex")
                currentPlayThroughIndex = (int)entry.Value;
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("isFirstPlaythrough", isFirstPlaythrough);
        info.AddValue("restartGameOnLoad", restartGameOnLoad);
        info.AddValue("isTutorialCompleted", isTutorialCompleted);
        info.AddValue("sessionIndex", sessionIndex);
        info.AddValue("currentPlayThroughIndex", currentPlayThroughIndex);
    }
}
