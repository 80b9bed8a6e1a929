using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the cutscenes: the prestige level-up, the custom cutscenes of some levels, and the in-game
/// controlled ones (zooms) that keep the main camera on.
/// </summary>
public class CutsceneController : MonoBehaviour {
	private static CutsceneController _instance;
	public static CutsceneController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<CutsceneController>();
			}
			return _instance;
		}
	}

	public delegate void CutsceneEvent();
	public delegate void CutsceneClipStarted(bool isPanicking);

	public static event CutsceneEvent onCutsceneStarted = delegate { };
	public static event CutsceneEvent onCutsceneStopped = delegate { };
	public static event CutsceneEvent onIngameControlledCutsceneStarted = delegate { };
	public static event CutsceneEvent onIngameControlledCutsceneStopped = delegate { };
	public static event CutsceneClipStarted onCutsceneClipStarted = delegate { };

	/// <summary>
	/// Run when the playing cutscene finishes.
	/// </summary>
	public List<EventDelegate> onCutsceneFinished = new List<EventDelegate>();

	/// <summary>
	/// Seconds the prestige level-up cutscene lasts.
	/// </summary>
	public static float CutsceneLength { get; private set; }

	public void StartCutscene(bool isIngameControlled) {
	}

	public void StopCutscene() {
	}

	public void PlayPrestigeLevelUpCutscene() {
	}

	public void PlayCustomCutscene(int level, bool isLevelUp) {
	}
}
