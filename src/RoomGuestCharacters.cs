/*
 * In Start, spawns each starter guest prefab under its prefab name and places it straight into the
 * parent's RoomGFXBase, so the parent must have that component.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomGuestCharacters : MonoBehaviour
{
	public List<GameObject> starterCharacters;

	void Start ()
	{
		RoomGFXBase roomGFXBase = transform.parent.GetComponent<RoomGFXBase> ();

		for (int i = 0; i < starterCharacters.Count; ++i) 
		{
			GameObject guest = Instantiate(starterCharacters[i]);
			guest.name = starterCharacters [i].name;

			guest.GetComponent<CharacterAI> ().InstantlyPlaceInRoom (roomGFXBase);
		}
	}
}
