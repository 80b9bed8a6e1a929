/*
 * Spawns one child per character prefab and passes success and productivity events only to
 * characters whose GameObject is currently active.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomCharacters : ChildrenActivationByName
{
	public List<GameObject> characterPrefabs;

	List<StaticCharacterAI> characters;

	void Awake()
	{
		characters = new List<StaticCharacterAI>();

		for(int i = 0 ; i < characterPrefabs.Count ; i++) {
			GameObject character = Instantiate(characterPrefabs[i]);
			// Instantiate adds "(Clone)" to names; restoring the prefab name lets name-based
			// matching such as RoomGFXBase.OnNewCharacterHired find the child.
			character.name = characterPrefabs[i].name;

			character.transform.parent = transform;

			characters.Add(character.GetComponent<StaticCharacterAI>());
		}
	}

	public void OnSuccess()
	{
		GetActiveCharacters().ForEach(c => c.Cheer());
	}

	public void OnProductivityUpdate(float productivityPercent)
	{
		GetActiveCharacters ().ForEach (c => c.UpdateWorkingSpeed (productivityPercent, false));
	}

	private List<StaticCharacterAI> GetActiveCharacters()
	{
		return characters.FindAll (c => c.gameObject.activeSelf);
	}
}
