/*
 * Owns the achievements panel. It builds AchievementCellUI rows on demand, refreshes them from the
 * controller's state dictionary, and puts a badge on the panel's button when something can be
 * claimed while the panel is closed. Claims go from a cell through OnClaim to the
 * AchievementsController given by SetController, which must be set before any claim.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsUI : MonoBehaviour {
    public GameObject scrollAreaContent;
    public GameObject achievementCellUIPrefab;
    public Sprite[] achievementIconSprites;
    public GameObject achievementButton;
    public GameObject worldSaviorButton;
    public Text worldSaviorText;

    private BadgeNotifier achievementButtonBN;
    private GameObject achievementPanel;
    private List<AchievementCellUI> cells;
    private AchievementsController achievementsController;
    /// <summary>
    /// Cached by UpdateAchievementCells, so ShowHide can refresh the badge without the state
    /// dictionary.
    /// </summary>
    private bool canClaimAtleastOneAchievement;

    public float tokenCollectedAtDelay = 2f;

    private void Awake() {
        achievementPanel = transform.GetChild(0).gameObject;
        InitAchievementAndWorldSaviorButton();
        cells = new List<AchievementCellUI>();
    }



    private void InitAchievementAndWorldSaviorButton() {
        // After the first playthrough the world savior button replaces the achievement button and
        // shows the count of earlier runs, so index 3 gives "2x". The badge goes on whichever
        // button stays visible.
        if (GameState.instance.globalState.currentPlayThroughIndex > 1) {
            achievementButton.SetActive(false);
            achievementButtonBN = worldSaviorButton.GetComponent<BadgeNotifier>();
            worldSaviorText.text = (GameState.instance.globalState.currentPlayThroughIndex - 1) + "x";
        }
        else {
            worldSaviorButton.SetActive(false);
            achievementButtonBN = achievementButton.GetComponent<BadgeNotifier>();
        }
    }

    public void SetController(AchievementsController ac) {
        achievementsController = ac;
    }

    public void ShowHide() {
        achievementPanel.SetActive(!achievementPanel.activeSelf);
        UpdateNotificationBadgeVisibility();
    }

    public Sprite GetAchievementIconSprite(string spriteName) {
        foreach (Sprite sprite in achievementIconSprites) {
            // Substring match where the first hit wins: a name contained in several sprite names
            // returns whichever sprite comes first in the array.
            if (sprite.name.Contains(spriteName)) {
                return sprite;
            }
        }

        Debug.LogError("Not found sprite in achiIconSprites with name: " + spriteName, null);
        return null;
    }

    public void OnClaim(AchievementData.AchievementName name, Vector3 pickupWorldPos) {
        achievementsController.OnClaimAchievement(name, pickupWorldPos, tokenCollectedAtDelay);
    }
    
    public void UpdateAchievementCells(Dictionary<AchievementData.AchievementName, AchievementState> achievementStatesByName) {
        CreateCellsIfNeeded(achievementStatesByName);
        canClaimAtleastOneAchievement = false;
        
        int cellIndex = 0;
        // Cell k shows the k-th entry in the dictionary's enumeration order.
        foreach (var kv in achievementStatesByName) {
            AchievementState achievementState = kv.Value;

            if(achievementState.IsCompleted() && !achievementState.IsMaxLevelClaimed()) {
                canClaimAtleastOneAchievement = true;
            }

            cells[cellIndex++].UpdateCell(achievementState);
        }
        UpdateNotificationBadgeVisibility();
    }

    private void UpdateNotificationBadgeVisibility() {
        // The badge shows only while the panel is closed and at least one achievement is completed
        // but not claimed at max level.
        achievementButtonBN.SetNotificationBadgeVisibility(canClaimAtleastOneAchievement && !achievementPanel.activeSelf);
    }

    private void CreateCellsIfNeeded(Dictionary<AchievementData.AchievementName, AchievementState> achievementStatesByName) {
        // Cells are only ever added. A zero or negative difference creates none.
        int neededAdditionalCells = achievementStatesByName.Count - cells.Count;
        for (int i = 0; i < neededAdditionalCells; i++) {
            cells.Add(CreateAchievementCell());
        }
    }

    private AchievementCellUI CreateAchievementCell() {
        GameObject newCell = Instantiate(achievementCellUIPrefab);
        // Passing false keeps the prefab's local layout values under the scroll content instead of
        // preserving its world position.
        newCell.transform.SetParent(scrollAreaContent.transform, false);
        AchievementCellUI achievementCell = newCell.GetComponent<AchievementCellUI>();
        achievementCell.achievementsUI = this;
        return achievementCell;
    }
}
