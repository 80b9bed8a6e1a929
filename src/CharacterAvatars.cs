using UnityEngine;

/// <summary>
/// Scene holder of the character portraits: each sprite is named after its character, the
/// inactive ones shown for characters not hired yet.
/// </summary>
public class CharacterAvatars : MonoBehaviour {
	private static CharacterAvatars _instance;
	public static CharacterAvatars instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<CharacterAvatars>();
			}
			return _instance;
		}
	}

	public Sprite[] avatarSprites;
	public Sprite[] inactiveAvatarSprites;

	public static Sprite GetAvatarSprite(string characterName) {
		return FindSprite(instance.avatarSprites, characterName);
	}

	public static Sprite GetInactiveAvatarSprite(string characterName) {
		return FindSprite(instance.inactiveAvatarSprites, characterName);
	}

	/// <summary>
	/// Exact name match; a character without a portrait gets null and an error in the log.
	/// </summary>
	private static Sprite FindSprite(Sprite[] sprites, string characterName) {
		foreach (Sprite sprite in sprites) {
			if (sprite.name == characterName) {
				return sprite;
			}
		}

		Debug.LogError("No avatar sprite for character: " + characterName);
		return null;
	}
}
