/*
 * Base for room visuals. Awake caches the room's RoomElements, RoomCharacters and
 * RoomGuestCharacters children, its CharacterInterest components and the scene's
 * CommonRoomEffects, and subclasses use these through protected fields. The class also provides
 * the entrance and waypoints that characters walk to, shows or fades graphics and characters by
 * child name, and reparents arriving characters into the guest container.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class RoomGFXBase : MonoBehaviour
{
	public Transform entranceTransform;

	public Transform waypoint0Transform;
	public Transform waypoint1Transform;

	protected RoomCharacters roomCharacters;
	protected RoomElements roomElements;
	protected CommonRoomEffects commonRoomEffects;

	RoomGuestCharacters roomGuestCharacters;
	List<CharacterInterest> characterInterests;

	void Awake()
	{
		roomElements = GetComponentInChildren<RoomElements>();
		roomCharacters = GetComponentInChildren<RoomCharacters> ();
		roomGuestCharacters = GetComponentInChildren<RoomGuestCharacters> ();

		GatherCharacterInterests ();

		commonRoomEffects = FindObjectOfType<CommonRoomEffects>();
	}

	public void SetActiveGFX(List<string> activeGFXNames)
	{
		roomElements.SetActiveChildren(activeGFXNames);
	}

	public void FadeGFXToTargetAlpha(List<string> activeChildNames, float duration, float targetAlpha)
	{
		roomElements.FadeChildrenToTargetAlpha (activeChildNames, duration, targetAlpha);
	}

	public void SetActiveCharacters(List<string> activeCharacterNames)
	{
		roomCharacters.SetActiveChildren(activeCharacterNames);
	}

	/// <summary>
	/// Compares against every direct child's name, so each child that shares the hired name gets a
	/// spawn effect.
	/// </summary>
	public void OnNewCharacterHired(string newHiredCharacter)
	{
		for (int i = 0; i < roomCharacters.transform.childCount; ++i)
		{
			Transform childTransform = roomCharacters.transform.GetChild(i);

			if (newHiredCharacter == childTransform.name)
			{
				commonRoomEffects.OnRoomCharacterSpawned(childTransform.gameObject);
			}
		}
	}

	void GatherCharacterInterests()
	{
		characterInterests = new List<CharacterInterest>(GetComponentsInChildren<CharacterInterest>());
	}

	public void ReceiveCharacter(CharacterAI character)
	{
		character.transform.parent = roomGuestCharacters.transform;
	}

	public Vector3 GetEntrancePosition()
	{
		return entranceTransform.position;
	}

	/// <summary>
	/// Only x is randomized, between the two waypoints' x positions; y and z always come from
	/// waypoint0, so the points lie on one horizontal line.
	/// </summary>
	public Vector3 GetRandomWaypoint()
	{
		return new Vector3(UnityEngine.Random.Range(waypoint0Transform.position.x, waypoint1Transform.position.x),
		                   waypoint0Transform.position.y,
		                   waypoint0Transform.position.z);
	}

	public List<CharacterInterest> GetFilteredInterests(List<string> characterInterestFilter)
	{
		// Re-gathering on each call picks up interests added after Awake; matching is by exact
		// GameObject name, so an empty filter yields an empty list.
		GatherCharacterInterests ();

		List<CharacterInterest> filteredInterests = new List<CharacterInterest>();

		for (int i = 0; i < characterInterests.Count; ++i)
		{
			if (characterInterestFilter.Contains (characterInterests [i].gameObject.name)) 
			{
				filteredInterests.Add (characterInterests [i]);
			}
		}

		return filteredInterests;
	}
}
