using UnityEngine;

/// <summary>
/// Runs the tutorial steps in order from the saved TutorialState, and the conditional hints shown
/// after the tutorial.
/// </summary>
public class TutorialController : MonoBehaviour {
	public delegate void TutorialCompleted();
	public static event TutorialCompleted onTutorialCompleted = delegate { };

	private static TutorialController _instance;
	public static TutorialController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<TutorialController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// One prefab a step, found by the step id of the TutorialStepBase on its root; order does not
	/// matter. Spawned steps become children of this object.
	/// </summary>
	public GameObject[] tutorialStepPrefabs;
	public GameObject prestigeConditionalTutorial;
	public GameObject projectConditionalTutorial;

	private TutorialStepBase currentStep;
	private TutorialStepBase skippingStep;

	void Awake() {
		// A new playthrough keeps the tutorial state but starts a fresh global state, so the flag is
		// restored here, before any Start asks IsTutorialCompleted.
		if (GameState.instance.tutorialState.IsTutorialCompleted) {
			GameState.instance.globalState.isTutorialCompleted = true;
		}
	}

	void Start() {
		if (!IsTutorialCompleted()) {
			SpawnCurrentStep();
		}
	}

	public static bool IsTutorialCompleted() {
		return GameState.instance.globalState.isTutorialCompleted;
	}

	/// <summary>
	/// Records the next step in the saved state. Steps may report more than once (each spin, each
	/// upgrade), so only the first report while the state still names the running step counts.
	/// </summary>
	public static void OnTutorialStepLogicallyCompleted() {
		TutorialState tutorialState = GameState.instance.tutorialState;
		if (instance.currentStep == null || tutorialState.CurrentTutorialStepId != instance.currentStep.GetTutorialStepId()) {
			return;
		}
		AnalyticsManager.LogTutorialStepCompletion(tutorialState);
		tutorialState.currentStep = (int)tutorialState.NextTutorialStepId;
	}

	/// <summary>
	/// The finished step destroys itself. The step the saved state names comes next, which restarts
	/// a step that completed without its logical completion.
	/// </summary>
	public static void OnTutorialStepCompleted() {
		// A skipped step whose OnSkip already completed it reports again from Skip; ignored.
		if (instance.skippingStep != null && instance.skippingStep != instance.currentStep) {
			return;
		}
		instance.currentStep = null;
		if (GameState.instance.tutorialState.IsTutorialCompleted) {
			GameState.instance.globalState.isTutorialCompleted = true;
			onTutorialCompleted();
		}
		else {
			instance.SpawnCurrentStep();
		}
	}

	void SpawnCurrentStep() {
		TutorialStepId stepId = GameState.instance.tutorialState.CurrentTutorialStepId;
		foreach (GameObject prefab in tutorialStepPrefabs) {
			if (prefab.GetComponent<TutorialStepBase>().GetTutorialStepId() == stepId) {
				GameObject step = Instantiate(prefab);
				step.transform.SetParent(transform, false);
				currentStep = step.GetComponent<TutorialStepBase>();
				return;
			}
		}
		Debug.LogError("No tutorial step prefab for " + stepId);
	}

	/// <summary>
	/// Called by the tutorial's skip button: the step gives what its OnSkip gives and the next one
	/// starts.
	/// </summary>
	public void SkipCurrentStep() {
		if (currentStep == null) {
			return;
		}
		skippingStep = currentStep;
		skippingStep.Skip();
		skippingStep = null;
	}

	public static void ShowPrestigeConditionalTutorial() {
		instance.prestigeConditionalTutorial.SetActive(true);
	}

	public static void HidePrestigeConditionalTutorial() {
		instance.prestigeConditionalTutorial.SetActive(false);
	}

	/// <summary>
	/// Stays until the player starts the next project.
	/// </summary>
	public static void ShowProjectConditionalTutorial() {
		instance.projectConditionalTutorial.SetActive(true);
		ProjectController.onProjectStarted += HideProjectConditionalTutorial;
	}

	static void HideProjectConditionalTutorial(ProjectData projectData) {
		ProjectController.onProjectStarted -= HideProjectConditionalTutorial;
		instance.projectConditionalTutorial.SetActive(false);
	}
}
