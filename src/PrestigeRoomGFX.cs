/*
 * Shows one prestige level by instantiating that level's RoomElements prefab as a child, keeping
 * at most two instances: the current one and the previous one, which a fade may still be hiding.
 */
using UnityEngine;

public class PrestigeRoomGFX : RoomGFXBase
{
	public RoomElements[] roomElementsParentPrefabs;

	RoomElements previousLevelRoomElements;
	RoomElements currentLevelRoomElements;

	PrestigeRoomEffects prestigeRoomEffects;
    
	void Start()
	{
		prestigeRoomEffects = GetComponentInChildren<PrestigeRoomEffects> ();
	}
	/// <summary>
	/// Clearing current first makes the shift discard both older instances, so the new level
	/// appears at once and nothing is left to fade.
	/// </summary>
	public void SetActiveLevel(int level) 
	{
		if (currentLevelRoomElements) 
		{
			Destroy (currentLevelRoomElements.gameObject);
			currentLevelRoomElements = null;
		}

		ShiftToCurrentLevelRoomElements (roomElementsParentPrefabs [level]);
		currentLevelRoomElements.SetChildrenActivation (true);
	}

	/// <summary>
	/// The old level fades to 0, which deactivates its children when the fade ends, while the new
	/// level fades in; the next shift destroys the old instance.
	/// </summary>
	public void FadeInLevel(int level, float duration)
	{
		ShiftToCurrentLevelRoomElements (roomElementsParentPrefabs [level]);

		if (previousLevelRoomElements) 
		{
			previousLevelRoomElements.FadeChildrenToTargetAlpha (duration, 0);
		}

		currentLevelRoomElements.FadeChildrenToTargetAlpha (duration, 1);


	}

	void ShiftToCurrentLevelRoomElements(RoomElements currentLevelRoomElementsPrefab)
	{
		if (previousLevelRoomElements) 
		{
			Destroy (previousLevelRoomElements.gameObject);
		}

		previousLevelRoomElements = currentLevelRoomElements;
		currentLevelRoomElements = Instantiate (currentLevelRoomElementsPrefab);
		currentLevelRoomElements.gameObject.transform.SetParent (transform, false);
	}
}
