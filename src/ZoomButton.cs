/*
 * Cycles the view through a list of zoom cameras and back out to the game view camera. It starts a
 * looping sound per camera and raises static events that other UI uses to hide and reshow itself.
 * currentCameraIndex tracks the active zoom camera, with -1 meaning zoomed out, and a game view
 * change or ZoomOut resets it and stops the sound. ZoomInAndOutCinematic runs a timed zoom in and
 * out inside a cutscene.
 */
using UnityEngine;
using System.Collections;
using System;

public class ZoomButton : MonoBehaviour {
    /// <summary>
    /// Both events start with an empty delegate, so they are never null when raised.
    /// </summary>
    public static event TransitionedToZoomCamera onTransitionedToZoomCamera = delegate { };
    public static event ZoomedOut onZoomedOut = delegate { };

    public int startIndex;
    public ZoomCamera[] zoomCameras;
    public Camera specialZoomCamera;
    private int currentCameraIndex = -1;
    private AudioSource currentAudioSource;
    public delegate void TransitionedToZoomCamera();
    public delegate void ZoomedOut();
    public const float ZOOM_IN_TIME = 1f;
    public const float ZOOMED_IN_WAIT_TIME = 2.5f;
    public const float ZOOM_OUT_TIME = 1f;

    [Serializable]
    public class ZoomCamera {
        public Camera camera;
        public int id;
    }

    private void Start() {
        GameController.onGameViewChanged += Reset;
    }

    private void OnDestroy() {
        GameController.onGameViewChanged -= Reset;
    }

    private void Reset() {
        currentCameraIndex = -1;
        StopLoopSound();
    }

    private void StopLoopSound() {
        if(currentAudioSource) {
            AudioManager.StopStoppableSound(currentAudioSource);
            currentAudioSource = null;
        }
    }

    public void TransitionToNextView() {
        TransitionToNextView(CameraManager.DEFAULT_TRANSITION_DURATION);
    }

    public void TransitionToNextView(float transitionDuration) {
        if (currentCameraIndex == -1) {
            TransitionToView(zoomCameras[startIndex].id, transitionDuration);
        } else {
            // Walks the cameras from startIndex with wrap-around and zooms out on return. With
            // three cameras and startIndex 1, calls go to index 1, 2, 0, then zoom out.
            int nextIndex = (currentCameraIndex + 1) % zoomCameras.Length;
            if (nextIndex != startIndex) {
                TransitionToView(zoomCameras[nextIndex].id, transitionDuration);
            } else {
                ZoomOut(transitionDuration);
            }
        }
    }

    public void TransitionToView(int id) {
        TransitionToView(id, CameraManager.DEFAULT_TRANSITION_DURATION);
    }

    public void TransitionToView(int id, float transitionDuration) {
        for (int i = 0; i < zoomCameras.Length; i++) {
            // There is no break: if several cameras share the id, each is transitioned to and the
            // last one's index is kept.
            if (zoomCameras[i].id == id) {
                currentCameraIndex = i;
                TransitionToZoomCamera(zoomCameras[currentCameraIndex].camera, transitionDuration);
            }
        }
    }

    private void TransitionToZoomCamera(Camera selectedZoomCamera, float transitionDuration = CameraManager.DEFAULT_TRANSITION_DURATION) {
        Popup.CloseAllPopups();
        CameraManager.TweenToTargetCamera(selectedZoomCamera, transitionDuration);
        StartLoopSoundOnCamera(selectedZoomCamera);

        //Dispatch 
        onTransitionedToZoomCamera();
    }

    private void TransitionToSpecialZoomCamera(float transitionDuration = CameraManager.DEFAULT_TRANSITION_DURATION) {
        // currentCameraIndex is left unchanged, so a later TransitionToNextView continues from the
        // previous zoom camera.
        TransitionToZoomCamera(specialZoomCamera, transitionDuration);
    }

    public void ZoomOut(float transitionDuration = CameraManager.DEFAULT_TRANSITION_DURATION) {
        CameraManager.TransitionToCurrentGameViewCamera(transitionDuration);
        Reset();
        //Dispatch 
        onZoomedOut();
    }

    private void StartLoopSoundOnCamera(Camera zoomCamera) {
        AudioClipPlayer clipPlayer = zoomCamera.GetComponent<AudioClipPlayer>();
        if (clipPlayer) {
            AudioClip clip = clipPlayer.audioClip;
            if (clip) {
                // Keeps the running sound when the new camera uses the same clip, so it does not
                // restart between views.
                if (currentAudioSource == null || currentAudioSource.clip != clip) {
                    StopLoopSound();
                    currentAudioSource = AudioManager.PlayStoppableSound(clip, true, 1f, 0f);
                }
            }
        }
    }

    public void ZoomInAndOutCinematic(int zoomCameraId, bool useSpecialZoomCamera = false) {
        StartCoroutine(ZoomInAndOutAnimated(zoomCameraId, useSpecialZoomCamera));
    }
    
    private IEnumerator ZoomInAndOutAnimated(int zoomCameraId, bool useSpecialZoomCamera = false) {
        CutsceneController.instance.StartCutscene(true);
        if(useSpecialZoomCamera) {
            TransitionToSpecialZoomCamera(ZOOM_IN_TIME);
        } else {
            TransitionToView(zoomCameraId, ZOOM_IN_TIME);
        }
        // The two waits give 3.5 seconds between starting and stopping the cutscene. ZOOM_IN_TIME
        // is not waited for separately.
        yield return new WaitForSeconds(ZOOMED_IN_WAIT_TIME);
        ZoomOut(ZOOM_OUT_TIME);
        yield return new WaitForSeconds(ZOOM_OUT_TIME);
        CutsceneController.instance.StopCutscene();
    }
}
