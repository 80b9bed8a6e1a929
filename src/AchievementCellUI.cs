/*
 * Shows one achievement row: UpdateCell fills the name, description, icon and stars from an
 * AchievementState, then chooses between the description and the claim button. OnClaim plays the
 * row glow, sets a flag and hands the claim to AchievementsUI, and the next UpdateCell reads that
 * flag to animate the newly earned star once.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementCellUI : MonoBehaviour {
    public Text achiDisplayNameText;
    public Text achiDescriptionText;
    public Button claimButton;
    public Image achiIconImage;
    public GameObject tokenSpawnTarget;
    public GameObject[] fullStarImages;
    public GameObject rowAnimGlow;

    [HideInInspector]
    public AchievementData.AchievementName achiName;
    [HideInInspector]
    public AchievementsUI achievementsUI;

    private bool isAfterOnClaim;

    public void UpdateCell(AchievementState state) {
        achiName = state.Name;
        achiDisplayNameText.text = state.DisplayName;
        achiDescriptionText.text = state.IsMaxLevelClaimed() ? "COMPLETED" : state.GetDescription();
        achiIconImage.sprite = achievementsUI.GetAchievementIconSprite(state.IconName);
        achiIconImage.SetNativeSize();
        ShowStars(state);
        // Exactly one of description and claim button shows: the button appears only while the
        // achievement is completed and not yet claimed at max level, and a fully claimed one shows
        // the "COMPLETED" text.
        achiDescriptionText.gameObject.SetActive(!state.IsCompleted() || state.IsMaxLevelClaimed());
        claimButton.gameObject.SetActive(state.IsCompleted() && !state.IsMaxLevelClaimed());
    }

    private void ShowStars(AchievementState state) {
        // Touches indices 0 to 5, so fullStarImages needs at least six entries. Star i is full
        // when i is below Level, so Level 3 fills stars 0 to 2.
        for (int i = 0; i <= 5; i++) {
            bool showStar = i < state.Level || state.IsMaxLevelClaimed();
            fullStarImages[i].SetActive(showStar);

            if(isAfterOnClaim && showStar) {
                // After a claim, only the newly earned star is animated: index Level - 1, so the
                // last claim (Level 6) animates star 5. The flag is cleared so that later
                // refreshes do not replay it.
                if (i == state.Level - 1) {
                    AnimateNewStar(fullStarImages[i]);
                    isAfterOnClaim = false;
                }
            }
        }
    }

    private void AnimateNewStar(GameObject starGO) {
        TweenScale starTweenScale = starGO.GetComponent<TweenScale>();
        starTweenScale.enabled = true;
        starTweenScale.ResetToBeginning();
        starTweenScale.PlayForward();
    }

    public void OnClaim() {
        Vector3 pickStartWorldPosition = Utils.GetWorldPositionOfCanvasElement(tokenSpawnTarget);
        isAfterOnClaim = true;
        rowAnimGlow.SetActive(true);
        rowAnimGlow.GetComponent<Animation>().Play();
        achievementsUI.OnClaim(achiName, pickStartWorldPosition);
    }

    private void OnDisable() {
        rowAnimGlow.SetActive(false);
    }
}
