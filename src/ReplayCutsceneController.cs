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

	/// <summary>
	/// The explosion waits for the plunger again; the others stop by themselves when not a level-up.
	/// </summary>
	public void ReplayCutscene(CustomLevels cutscene) {
		Popup.CloseAllPopups();
		CutsceneController.instance.StartCutscene(false);
		if (cutscene == CustomLevels.Explosion) {
			GameObject.FindObjectOfType<ExplosionCutsceneController>().Play(CutsceneController.instance.StopCutscene);
		} else {
			CutsceneController.instance.PlayCustomCutscene((int)cutscene, false);
		}
	}

	/// <summary>
	/// A player on a later playthrough has seen every cutscene already.
	/// </summary>
	public bool CanReplayAnyCutscene() {
		return GameState.instance.globalState.currentPlayThroughIndex > 1;
	}
}
