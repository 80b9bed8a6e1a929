using UnityEngine;

/// <summary>
/// Replays the custom cutscenes already seen.
/// </summary>
public class ReplayCutsceneController : MonoBehaviour {
	private static ReplayCutsceneController _instance;
	public static ReplayCutsceneController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<ReplayCutsceneController>();
			}
			return _instance;
		}
	}

	public void ReplayCutscene(CustomLevels cutscene) {
	}

	public bool CanReplayAnyCutscene() {
		return false;
	}
}
