using System.Collections;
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
	/// Run once when the playing cutscene finishes, then cleared.
	/// </summary>
	public List<EventDelegate> onCutsceneFinished = new List<EventDelegate>();

	/// <summary>
	/// The cutscene camera rig, shown only while a full cutscene plays. Its triggers play the clips
	/// "MeteorShot", "PrestigeLevelUp" and one named after each CustomLevels value.
	/// </summary>
	public Animator cutsceneAnimator;
	public float meteorShotLength = 5f;
	public float prestigeLevelUpLength = 6f;
	public float customCutsceneLength = 8f;

	/// <summary>
	/// Seconds the prestige level-up cutscene lasts.
	/// </summary>
	public static float CutsceneLength { get; private set; }

	/// <summary>
	/// In-game controlled cutscenes running; zooms can overlap (two upgrades in a row).
	/// </summary>
	int ingameControlledCount;

	void Awake() {
		GameObject.FindObjectOfType<CutsceneUI>().SetController(this);
	}

	void Start() {
		cutsceneAnimator.gameObject.SetActive(false);
	}

	/// <summary>
	/// An in-game controlled cutscene leaves the main camera on and only tells its own listeners.
	/// </summary>
	public void StartCutscene(bool isIngameControlled) {
		if (isIngameControlled) {
			ingameControlledCount++;
			if (ingameControlledCount == 1) {
				onIngameControlledCutsceneStarted();
			}
			return;
		}

		cutsceneAnimator.gameObject.SetActive(true);
		onCutsceneStarted();
	}

	/// <summary>
	/// Stops a running in-game controlled cutscene first; its listeners hear only when the last one
	/// stops.
	/// </summary>
	public void StopCutscene() {
		if (ingameControlledCount > 0) {
			ingameControlledCount--;
			if (ingameControlledCount == 0) {
				onIngameControlledCutsceneStopped();
			}
			return;
		}

		cutsceneAnimator.gameObject.SetActive(false);
		onCutsceneStopped();
	}

	/// <summary>
	/// From the meteor sighting on, the level-up first shows the meteor, except right after the
	/// explosion. The length is set before this returns, for callers timing their sound with it.
	/// </summary>
	public void PlayPrestigeLevelUpCutscene() {
		int level = PrestigeRoomController.Level;
		bool showsMeteor = level >= (int)CustomLevels.MeteorSighting && level != (int)CustomLevels.Explosion;
		CutsceneLength = (showsMeteor ? meteorShotLength : 0f) + prestigeLevelUpLength;
		StartCoroutine(PlayPrestigeLevelUpAnimated(showsMeteor));
	}

	IEnumerator PlayPrestigeLevelUpAnimated(bool showsMeteor) {
		if (showsMeteor) {
			cutsceneAnimator.SetTrigger("MeteorShot");
			yield return new WaitForSeconds(meteorShotLength);
		}
		cutsceneAnimator.SetTrigger("PrestigeLevelUp");
		yield return new WaitForSeconds(prestigeLevelUpLength);
		Finish();
	}

	/// <summary>
	/// A replayed cutscene (not a level-up) has no level-up after it, so it stops itself.
	/// </summary>
	public void PlayCustomCutscene(int level, bool isLevelUp) {
		StartCoroutine(PlayCustomCutsceneAnimated((CustomLevels)level, isLevelUp));
	}

	IEnumerator PlayCustomCutsceneAnimated(CustomLevels cutscene, bool isLevelUp) {
		cutsceneAnimator.SetTrigger(cutscene.ToString());
		// The meteor sighting makes everyone in the building panic.
		onCutsceneClipStarted(cutscene == CustomLevels.MeteorSighting);
		yield return new WaitForSeconds(customCutsceneLength);
		Finish();
		if (!isLevelUp) {
			StopCutscene();
		}
	}

	/// <summary>
	/// The list is emptied before running, so delegates added by the ones running wait for the next
	/// cutscene's end.
	/// </summary>
	void Finish() {
		List<EventDelegate> finished = new List<EventDelegate>(onCutsceneFinished);
		onCutsceneFinished.Clear();
		EventDelegate.Execute(finished);
	}
}
