using UnityEngine;

/// <summary>
/// Runs the tutorial steps in order and the conditional hints shown after the tutorial.
/// </summary>
public class TutorialController : MonoBehaviour {
	public delegate void TutorialCompleted();
	public static event TutorialCompleted onTutorialCompleted = delegate { };

	public static bool IsTutorialCompleted() {
		return GameState.instance.globalState.isTutorialCompleted;
	}

	public static void OnTutorialStepLogicallyCompleted() {
	}

	public static void OnTutorialStepCompleted() {
	}

	public static void ShowPrestigeConditionalTutorial() {
	}

	public static void HidePrestigeConditionalTutorial() {
	}

	public static void ShowProjectConditionalTutorial() {
	}
}
