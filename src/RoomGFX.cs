/*
 * Per-room visual front end that forwards project, productivity reward, level-up and new-element
 * events to the room's characters, its elements, its own RoomEffects and the scene-wide
 * CommonRoomEffects. The child references are inherited from RoomGFXBase, whose Awake fills them;
 * roomEffects is fetched in Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RoomGFX : RoomGFXBase
{
	public int id;

    RoomEffects roomEffects;

    /// <summary>
    /// roomEffects is set in Start, so reading this property earlier finds null and throws.
    /// </summary>
    public Vector3 RoomEffectPosition 
	{ 
		get 
		{
			return roomEffects.transform.position;
        }
    }
    void Start()
    {
        roomEffects = GetComponentInChildren<RoomEffects>();
    }

    public void OnRoomProjectStarted()
    {
        commonRoomEffects.OnRoomProjectStarted(RoomEffectPosition);
    }

    public void OnRoomProjectFailed()
    {
        commonRoomEffects.OnRoomProjectStopped();
    }

    /// <summary>
    /// Completion both cheers the active characters and stops the project effects; a failed project
    /// only stops the effects.
    /// </summary>
    public void OnProjectCompleted()
    {
        roomCharacters.OnSuccess();
        commonRoomEffects.OnRoomProjectStopped();
    }

    public void OnProductivityUpdate(float productivityPercent)
    {
        roomCharacters.OnProductivityUpdate(productivityPercent);
		roomElements.OnProductivityUpdate(productivityPercent);
    }

    public void OnRoomTappedForCoin(BigInteger coinCount)
    {
    }

    public void OnProductivityRewardStarted(Vector3 worldPosition)
    {
        roomEffects.OnProductivityRewardStarted(worldPosition);
    }

    public void OnProductivityRewardIsInProgress()
    {
        roomEffects.OnProductivityRewardIsInProgress();
    }

    public void OnProductivityRewardUpdate(Vector3 worldPosition)
    {
        roomEffects.OnProductivityRewardUpdate(worldPosition);
    }

    public void OnProductivityRewardStopped()
    {
        roomEffects.OnProductivityRewardStopped();
    }

	public void BeforeProductivityRewardFullyCollected ()
	{
		roomCharacters.OnSuccess();
	}

    public void OnRoomLevelUp()
    {
		commonRoomEffects.OnRoomLevelUp(RoomEffectPosition);
    }

	/// <summary>
	/// Matches direct children of roomElements by name; listed names with no matching child are
	/// ignored, and each match spawns an effect at that child's position.
	/// </summary>
	public void OnNewElementsActivated(List<string> newActiveGFXs)
	{
		for (int i = 0; i < roomElements.transform.childCount; ++i)
		{
			Transform childTransform = roomElements.transform.GetChild(i);

			if (newActiveGFXs.Contains(childTransform.name))
			{
				commonRoomEffects.OnRoomElementSpawnedAt(childTransform.position);
			}
		}
	}
}
