/*
 * Moves a character between rooms with a fade. The character fades out, waits, appears transparent
 * at the next room's entrance, waits, and fades in. Only then does it call
 * CharacterAI.OnRoomEntered, which restarts the behaviour loop. EnterRoom skips the exit half for
 * instant placement.
 */
using UnityEngine;
using System.Collections;

public class CharacterRoomChange : MonoBehaviour {
	public float fadeTime = 1.0f;
	public float changeTime = 0.5f;

	private CharacterAI characterAI;
	private SpriteRenderer characterSprite;

	void Awake(){
		characterAI = GetComponent<CharacterAI>();
		characterSprite = GetComponentInChildren<SpriteRenderer>();
	}

	public void ChangeRoom(RoomGFXBase nextRoom){
		StartCoroutine(ChangeRoomAnimated(nextRoom));
	}

	/// <summary>
	/// Yielding on nested coroutines runs exit and entry strictly in sequence.
	/// </summary>
	private IEnumerator ChangeRoomAnimated(RoomGFXBase nextRoom){
		yield return StartCoroutine(ExitRoomAnimated());
		yield return StartCoroutine(EnterRoomAnimated(nextRoom));
	}

	private IEnumerator ExitRoomAnimated(){
		yield return StartCoroutine(FadeOutCharacterSprite());
		yield return new WaitForSeconds(changeTime/2f);
	}

	private IEnumerator FadeOutCharacterSprite(){
		// Alpha drops by deltaTime/fadeTime each frame, so a fadeTime of 1 takes about one second.
		// The yield comes first, so the first frame is unchanged.
		while (0 < characterSprite.color.a) {
			yield return null;
			characterSprite.color = new Color(characterSprite.color.r, characterSprite.color.g, characterSprite.color.b, characterSprite.color.a - Time.deltaTime/fadeTime);
		}
	}

	public void EnterRoom(RoomGFXBase nextRoom){
		StartCoroutine(EnterRoomAnimated(nextRoom));
	}

	/// <summary>
	/// changeTime is split in half around the room switch. The AI restarts only after the sprite is
	/// fully visible.
	/// </summary>
	private IEnumerator EnterRoomAnimated(RoomGFXBase nextRoom){
		SpawnInRoom(nextRoom);
		
		yield return new WaitForSeconds (changeTime / 2f);
		yield return StartCoroutine(FadeInCharacterSprite());
		
		characterAI.OnRoomEntered(nextRoom);
	}

	/// <summary>
	/// Registers the character with the room, snaps it to the entrance, and zeroes alpha so the
	/// fade-in starts from invisible.
	/// </summary>
	private void SpawnInRoom(RoomGFXBase nextRoom){
		nextRoom.ReceiveCharacter(characterAI);
		transform.position = nextRoom.GetEntrancePosition();
		characterSprite.color = new Color(characterSprite.color.r, characterSprite.color.g, characterSprite.color.b, 0.0f);
	}

	private IEnumerator FadeInCharacterSprite(){
		while (characterSprite.color.a < 1) {
			yield return null;
			characterSprite.color = new Color(characterSprite.color.r, characterSprite.color.g, characterSprite.color.b, characterSprite.color.a + Time.deltaTime/fadeTime);
		}
	}
}
