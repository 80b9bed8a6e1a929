using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the outro after the prestige building is completed; the game ends on the game-over screen.
/// </summary>
public class OutroController : MonoBehaviour {
	private static OutroController _instance;
	public static OutroController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<OutroController>();
			}
			return _instance;
		}
	}

	public delegate void OutroEvent();
	public event OutroEvent OnOutroStarted = delegate { };
	public event OutroEvent OnOutroCompleted = delegate { };

	/// <summary>
	/// Its "Outro" trigger plays the rocket leaving.
	/// </summary>
	public Animator outroAnimator;
	public float outroLength = 10f;
	/// <summary>
	/// Inactive until the outro ends.
	/// </summary>
	public GameOverScreenUI gameOverScreen;

	CutsceneUI cutsceneUI;

	void Awake() {
		cutsceneUI = GameObject.FindObjectOfType<CutsceneUI>();
	}

	public static void PlayOutro() {
		instance.StartCoroutine(instance.PlayOutroAnimated());
	}

	/// <summary>
	/// The cutscene is never stopped: the game-over screen stays until the player rates or quits.
	/// </summary>
	IEnumerator PlayOutroAnimated() {
		OnOutroStarted();
		CutsceneController.instance.StartCutscene(false);
		cutsceneUI.SetOutroUIActive(true);
		outroAnimator.SetTrigger("Outro");
		yield return new WaitForSeconds(outroLength);
		cutsceneUI.SetOutroUIActive(false);
		OnOutroCompleted();
		gameOverScreen.gameObject.SetActive(true);
	}
}
