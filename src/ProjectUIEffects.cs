/*
 * Plays feedback when the project controller reports a completed or failed project, using a pooled
 * effect plus a fixed effect object for each outcome.
 */
using UnityEngine;

public class ProjectUIEffects : MonoBehaviour
{
	public GameObject projectFailedEffectGO;
	public GameObject projectSuccessEffectGO;

	public ObjectPool projectSuccessEffectPool;
	public ObjectPool projectFailedEffectPool;

	void Start()
	{
		ProjectController.onProjectCompleted += OnProjectCompleted;
		ProjectController.onProjectFailed += OnProjectFailed;
	}

	void OnDestroy()
	{
		ProjectController.onProjectCompleted -= OnProjectCompleted;
		ProjectController.onProjectFailed -= OnProjectFailed;
	}

	public void OnProjectStarted(ProjectData pd)
	{
	}

	public void OnProjectCompleted(ProjectData pd)
	{
		GameObject next_effect;
		projectSuccessEffectPool.TryGetNextObject(out next_effect);
		// Turning the object off and back on restarts what it plays on enable, even if it was
		// still active from the previous time.
		projectSuccessEffectGO.SetActive(false);
		projectSuccessEffectGO.SetActive(true);
	}

	public void OnProjectFailed(ProjectData pd)
	{
		GameObject next_effect;
		projectFailedEffectPool.TryGetNextObject(out next_effect);
		projectFailedEffectGO.SetActive(false);
		projectFailedEffectGO.SetActive(true);
	}

	public void UpdateTimeProgress(float timeProgress, int timeMax)
	{
	}
}
