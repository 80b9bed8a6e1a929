/*
 * Keeps the main camera and a world-space UI camera framed as on a 16:9 screen, and animates the
 * main camera toward marker cameras set per game view. Awake scales both cameras' orthographic
 * sizes by the ratio of 16:9 to the main camera's aspect. When the game view changes, the marker
 * for the current view type is looked up, and the main camera's position and both cameras' sizes
 * are tweened to match it. Cutscenes switch both cameras off and back on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CameraManager : MonoBehaviour {
	public const float DEFAULT_TRANSITION_DURATION = 0.34f;

	private const float aspectRatio_16_9 = 16f / 9f;

	#region instance

	private static CameraManager _instance;

	[Serializable]
	public class GameViewCamera {
		public GameViewType gameViewType;
		public Camera gameViewCamera;
	}

	/// <summary>
	/// Found by scene search on first access and then cached. Every static method here goes through
	/// it, so a CameraManager must exist before any transition is requested.
	/// </summary>
	public static CameraManager instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<CameraManager>();
			}
			return _instance;
		}
	}

	#endregion instance

	public Camera mainCamera;
	public Camera worldSpaceUICamera;
	/// <summary>
	/// Only the position and orthographic size of these marker cameras are read. The first entry
	/// matching a view type wins.
	/// </summary>
	public List<GameViewCamera> gameViewCameras;

	private TweenPosition mainCameraTweenPosition;
	private TweenOrthoSize mainCameraTweenOrthoSize;
	private TweenOrthoSize worldSpaceUICameraTweenOrthoSize;

	private float aspectRatioMultiplier;

	#region mono
	/// <summary>
	/// InitMainCamera must run first because it sets aspectRatioMultiplier, and the UI camera
	/// scaling reads that value.
	/// </summary>
	void Awake(){
		InitMainCamera();
		InitWorldSpaceUICamera();
	}

	void InitMainCamera(){
		if (mainCamera == null) {
			mainCamera = Camera.main;
		}
		// Example: on a 4:3 screen (aspect 1.333) the multiplier is 1.333, so size 5 becomes 6.67.
		// The half-width is then 6.67 × 1.333 = 8.89, the same as 5 × 1.778 on 16:9, so the
		// horizontal extent is kept.
		aspectRatioMultiplier = aspectRatio_16_9 / mainCamera.aspect;
		mainCamera.orthographicSize *= aspectRatioMultiplier;
		mainCameraTweenPosition = mainCamera.GetComponent<TweenPosition>();
		mainCameraTweenOrthoSize = mainCamera.GetComponent<TweenOrthoSize>();
	}

	void InitWorldSpaceUICamera(){
		worldSpaceUICamera.orthographicSize *= aspectRatioMultiplier;
		worldSpaceUICameraTweenOrthoSize = worldSpaceUICamera.GetComponent<TweenOrthoSize>();
	}

	void Start () {
		GameController.onGameViewChanged += TransitionToCurrentGameViewCamera;

		CutsceneController.onCutsceneStarted += OnCutsceneStarted;

		CutsceneController.onCutsceneStopped += OnCutsceneStopped;
	}

	void OnDestroy () {
		GameController.onGameViewChanged -= TransitionToCurrentGameViewCamera;
		CutsceneController.onCutsceneStarted -= OnCutsceneStarted;
		CutsceneController.onCutsceneStopped -= OnCutsceneStopped;
	}

	void OnCutsceneStarted(){
		mainCamera.gameObject.SetActive(false);
		worldSpaceUICamera.gameObject.SetActive(false);
	}

	void OnCutsceneStopped(){
		mainCamera.gameObject.SetActive(true);
		worldSpaceUICamera.gameObject.SetActive(true);
	}
	#endregion mono

	public static void TransitionToCurrentGameViewCamera(){
		TransitionToCurrentGameViewCamera(CameraManager.DEFAULT_TRANSITION_DURATION);
	}

	public static void TransitionToCurrentGameViewCamera(float transitionDuration){
		Camera targetCamera = instance.gameViewCameras.Find( gvc => gvc.gameViewType == GameController.gameViewType).gameViewCamera;
		TweenToTargetCamera(targetCamera, transitionDuration);
	}

	public static void TweenToTargetCamera(Camera targetCamera, float transitionDuration = CameraManager.DEFAULT_TRANSITION_DURATION){
		instance.TweenToTargetCameraPosition(targetCamera, transitionDuration);
		instance.TweenToTargetCameraOrthoSize(targetCamera, transitionDuration);
	}

	void TweenToTargetCameraPosition(Camera targetCamera, float transitionDuration){
		mainCameraTweenPosition.from = mainCamera.transform.position;
		mainCameraTweenPosition.to = targetCamera.transform.position;
		mainCameraTweenPosition.duration = transitionDuration;
		mainCameraTweenPosition.ResetToBeginning();
		mainCameraTweenPosition.PlayForward();
	}

	void TweenToTargetCameraOrthoSize(Camera targetCamera, float transitionDuration){
		float from = mainCamera.orthographicSize;
		// Applies the same aspect correction as InitMainCamera. Both tweens start from the main
		// camera's current size, so the UI camera snaps to that size when the tween begins.
		float to = targetCamera.orthographicSize * aspectRatio_16_9 / mainCamera.aspect;

		PlayTweenOrthoSizeAnimFor(mainCameraTweenOrthoSize, from, to, transitionDuration);
		PlayTweenOrthoSizeAnimFor(worldSpaceUICameraTweenOrthoSize, from, to, transitionDuration);
	}

	/// <summary>
	/// Resetting before playing restarts the tween from the new from value, even if an earlier
	/// transition is still running.
	/// </summary>
	private void PlayTweenOrthoSizeAnimFor(TweenOrthoSize tos, float from, float to, float transitionDuration){
		tos.from = from;
		tos.to = to;
		tos.duration = transitionDuration;
		tos.ResetToBeginning();
		tos.PlayForward();
	}

}
