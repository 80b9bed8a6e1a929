/*
 * Keeps the coin-per-second display visible only in the room view and hides it while a zoom camera
 * is active. The handlers stay subscribed while the object is inactive, which lets them turn it
 * back on.
 */
using UnityEngine;

public class CoinPerSecondUI : MonoBehaviour {

    private void Start() {
        GameController.onGameViewChanged += OnGameViewChanged;
        ZoomButton.onTransitionedToZoomCamera += OnTransitionedToZoomCamera;
        ZoomButton.onZoomedOut += OnZoomedOut;
    }

    private void OnDestroy() {
        GameController.onGameViewChanged -= OnGameViewChanged;
        ZoomButton.onTransitionedToZoomCamera -= OnTransitionedToZoomCamera;
        ZoomButton.onZoomedOut -= OnZoomedOut;
    }
    
    private void OnGameViewChanged() {
        gameObject.SetActive(GameController.gameViewType == GameViewType.ROOM);
    }

    private void OnTransitionedToZoomCamera() {
        gameObject.SetActive(false);
    }

    private void OnZoomedOut() {
        gameObject.SetActive(GameController.gameViewType == GameViewType.ROOM);
    }
}
