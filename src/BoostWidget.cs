/*
 * Drives one temporary boost button. Initialize parents it and takes its icon, UpdateInfo switches
 * between the not-started and running looks, and clicks are passed to TemporaryBoostUI. After a
 * click or AnimateToPosition the button stays non-interactable until OnTweenPositionFinished or
 * ResetAnimationAndLocalPosition turns it back on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BoostWidget : MonoBehaviour {
    public Transform iconBG;
    public Transform iconBGInactive;
    public Transform background;
    public Transform backgroundInactive;
    public Text nameText;
    public Text nameTextInactive;
    public Text valueText;
    public Text valueTextInactive;
    public Image timeProgressImage;

    private TemporaryBoostUI temporaryBoostUI;
    private Button button;
    private BoostData.TargetParameter targetParameter;

    private void Awake() {
        button = GetComponent<Button>();
        // UpdateInfo later clears and re-adds this listener, so a running boost ends up with no
        // click handler.
        button.onClick.AddListener(() => { OnClicked(); });
    }

    private void OnClicked() {
        PlayClickedScaleAnimation();
        button.interactable = false;
        temporaryBoostUI.OnWidgetClicked(targetParameter);
    }

    public void OnTweenPositionFinished() {
        button.interactable = true;
    }

    private void PlayClickedScaleAnimation() {
        TweenScale tweenScale = GetComponent<TweenScale>();
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
    }

    public void UpdateTimeProgress(float timeProgress, float timeMax) {
        // The fill shrinks as time passes: progress 30 of 120 gives 0.75.
        timeProgressImage.fillAmount = 1 - (timeProgress / timeMax);
    }

    public void Initialize(Transform parentTransform, TemporaryBoostUI tempBoostUI, TemporaryBoostState boostState, Transform boostIcon) {
        // World position is kept on reparenting, then local scale is forced to one, so any scale
        // change from reparenting is undone.
        transform.SetParent(parentTransform, true);
        transform.localScale = Vector3.one;
        temporaryBoostUI = tempBoostUI;
        targetParameter = boostState.TargetParameter;
        SetIcon(boostIcon);
    }

    private void SetIcon(Transform icon) {
        // The icon is moved onto the icon background first and then reparented keeping its world
        // position, so it lands over iconBG.
        icon.transform.position = iconBG.position;
        icon.SetParent(transform, true);
        icon.localScale = Vector3.one;
    }

    public void AnimateToPosition(Vector3 startPosition, Vector3 finalPosition) {
        button.interactable = false;
        TweenPosition tweenPos = GetComponent<TweenPosition>();
        tweenPos.enabled = true;
        tweenPos.from = startPosition;
        tweenPos.to = finalPosition;
        // From and to are world positions here. ResetAnimationAndLocalPosition switches the tween
        // back to local space and zero.
        tweenPos.worldSpace = true;
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
    }

    public void ResetAnimationAndLocalPosition() {
        TweenPosition tweenPos = GetComponent<TweenPosition>();
        tweenPos.ResetToBeginning();
        // Zero duration and zero endpoints leave the tween inert before it is disabled, and the
        // widget snaps to its parent's origin.
        tweenPos.duration = 0;
        tweenPos.from = Vector3.zero;
        tweenPos.to = Vector3.zero;
        tweenPos.worldSpace = false;
        tweenPos.enabled = false;
        transform.localPosition = Vector3.zero;
        button.interactable = true;
    }

    public void UpdateInfo(TemporaryBoostState boostState) {
        UpdateImages(boostState.HasStarted);
        UpdateTexts(boostState);
        // A started boost cannot be clicked again. Only a not-started one gets the click listener
        // back.
        button.interactable = !boostState.HasStarted;
        button.onClick.RemoveAllListeners();
        if (!boostState.HasStarted) {
            button.onClick.AddListener(() => { OnClicked(); });
        }
    }

    private void UpdateImages(bool hasStarted) {
        iconBG.gameObject.SetActive(hasStarted);
        background.gameObject.SetActive(hasStarted);
        iconBGInactive.gameObject.SetActive(!hasStarted);
        backgroundInactive.gameObject.SetActive(!hasStarted);
    }

    private void UpdateTexts(TemporaryBoostState boostState) {
        nameText.gameObject.SetActive(boostState.HasStarted);
        valueText.gameObject.SetActive(boostState.HasStarted);
        nameTextInactive.gameObject.SetActive(!boostState.HasStarted);
        valueTextInactive.gameObject.SetActive(!boostState.HasStarted);
        if (boostState.HasStarted) {
            nameText.text = boostState.GetDisplayName();
            // The same text goes to whichever pair is active, so Percentage 25 shows "+25% more".
            valueText.text = "+" + boostState.Percentage + "% more";
        }
        else {
            nameTextInactive.text = boostState.GetDisplayName();
            valueTextInactive.text = "+" + boostState.Percentage + "% more";
        }
    }
}
