/*
 * Sets every character under these room elements to panic from the flag a cutscene clip reports,
 * and clears it when the cutscene stops.
 */
using UnityEngine;

public class RoomElementsWithPanic : RoomElements
{
	void Start()
	{
		CutsceneController.onCutsceneClipStarted += SetPanicking;
		CutsceneController.onCutsceneStopped += StopPanicking;
	}

	/// <summary>
	/// Unsubscribing from the static events keeps them from calling into a destroyed object.
	/// </summary>
	void OnDestroy()
	{
		CutsceneController.onCutsceneClipStarted -= SetPanicking;
		CutsceneController.onCutsceneStopped -= StopPanicking;
	}

	void StopPanicking()
	{
		SetPanicking (false);
	}

	void SetPanicking(bool isPanicking)
	{
		StaticCharacterAI[] characters = GetComponentsInChildren<StaticCharacterAI> ();

		foreach (StaticCharacterAI character in characters) {
			character.SetPanicking (isPanicking);
		}
	}
}
