/*
 * Shows one character row. UpdateCell writes the name, avatar, level, bonus and cost texts and
 * picks between the hire, upgrade and max-level views. CharacterBoostUI then calls
 * UpdateUpgradeAvailability or SetLocked to color and enable the buttons. characterId is what the
 * owner reads to query the controller and what OnUpgradeButtonPressed passes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterBoostCellUI : MonoBehaviour {
    public CharacterBoostUI characterBoostUI;

    public Text characterNameText;
    public Text characterDescriptionText;
    public Image characterAvatarImage;
    public Text currentLevelText;
    public Text currentLevelInfoText;
    public Text upgradeCostText;
    public Text hireCostText;
    public Text nextLevelBonusText;
    public Text nextLevelBonusSuffixText;
    public Button upgradeButton;
    public Button hireButton;
    public Text hireButtonText;
    public Text upgradeButtonText;
    public Image upgradeArrowImage;
    public Text maxLevelText;
    public Sprite upgradeArrowActiveSprite;
    public Sprite upgradeArrowInactiveSprite;
    public Image coinImage;

    public int lockedCharacterHireCostTextSize = 32;
    public int unlockedCharacterHireCostTextSize = 36;

    public Color inactiveUpgradeButtonTextColor;
    public Color inactiveHireButtonTextColor;
    public Color activeHireButtonTextColor;

    [HideInInspector]
    public int characterId;
    private CharacterState characterState;

    public void UpdateCell(CharacterState charState) {
        characterState = charState;
        characterId = characterState.id;

        characterNameText.text = characterState.DisplayName;
        characterDescriptionText.text = characterState.Description;
        characterAvatarImage.sprite = CharacterAvatars.GetAvatarSprite(characterState.Name);
        currentLevelText.text = characterState.isHired ? "Lvl " + characterState.level : string.Empty;
        currentLevelInfoText.text = characterState.Info;
        // Must run before UpdateNextLevelTexts: when a next level exists it hides both the hire
        // and upgrade buttons, and UpdateNextLevelTexts then shows the one that matches isHired.
        SetMaxLevelTextsVisible(!characterState.HasNextLevel());

        UpdateBonusText(characterState);

        if (characterState.HasNextLevel()) {
            UpdateNextLevelTexts(characterState);
        }
    }

    private void UpdateNextLevelTexts(CharacterState characterState) {
        bool isRoomType = characterState.type == GameViewType.ROOM;
        upgradeCostText.text = characterState.UpgradeCost.ToStringFormatted();
        // The hire price shows the same UpgradeCost as the upgrade price.
        hireCostText.text = characterState.UpgradeCost.ToStringFormatted();
        // Restores the size that SetLocked shrinks, since cells are reused across updates.
        hireCostText.fontSize = unlockedCharacterHireCostTextSize;
        upgradeButton.gameObject.SetActive(characterState.isHired);
        hireButton.gameObject.SetActive(!characterState.isHired);

        hireButtonText.text = isRoomType ? "HIRE EMPLOYEE" : "INVITE GUEST";
    }

    private void UpdateBonusText(CharacterState characterState) {
        bool isRoomType = characterState.type == GameViewType.ROOM;
        if (isRoomType) {
            BigInteger bonusInteger;
            if (characterState.HasNextLevel()) {
                // Room characters show the gain of the next level, so NextLevelValue 150 and
                // BoostValue 100 give 50. At max level the full current value is shown instead.
                // The prestige boost computed for that amount is then added on top.
                bonusInteger = characterState.NextLevelValue - characterState.BoostValue;
            } else {
                bonusInteger = characterState.BoostValue;
            }

            bonusInteger += PrestigeRoomController.GetBoostValue(bonusInteger);
            nextLevelBonusText.text = "+" + bonusInteger.ToStringFormatted();

            nextLevelBonusSuffixText.text = "/Sec";
        }else {
            // The format "####0.00" keeps two decimals and at least one integer digit, so 3.5
            // shows "+3.50%" and 0.25 shows "+0.25%".
            nextLevelBonusText.text = "+" + characterState.GetNextLevelLuckBonusPercent().ToString("####0.00") + "%";
            nextLevelBonusSuffixText.text = " luck";
        }
        // The coin icon goes with the per-second coin bonus only, not with the luck bonus.
        coinImage.gameObject.SetActive(isRoomType);
    }

    /// <summary>
    /// True means max level: the cost texts, hire button and arrow hide, the max-level label shows,
    /// and the upgrade button stays visible but not interactable.
    /// </summary>
    private void SetMaxLevelTextsVisible(bool isVisible) {
        upgradeCostText.gameObject.SetActive(!isVisible);
        upgradeButtonText.gameObject.SetActive(!isVisible);
        hireCostText.gameObject.SetActive(!isVisible);
        hireButton.gameObject.SetActive(!isVisible);
        upgradeArrowImage.gameObject.SetActive(!isVisible);
        upgradeButton.interactable = !isVisible;
        upgradeButton.gameObject.SetActive(isVisible);

        maxLevelText.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// Hire and upgrade share one flag, so both buttons are enabled or greyed together.
    /// </summary>
    public void UpdateUpgradeAvailability(bool canUpgrade) {
        upgradeButton.interactable = canUpgrade;
        hireButton.interactable = canUpgrade;
        if (canUpgrade) {
            upgradeButtonText.color = Color.white;
            upgradeCostText.color = Color.white;
            upgradeArrowImage.sprite = upgradeArrowActiveSprite;
            hireCostText.color = activeHireButtonTextColor;
            hireButtonText.color = activeHireButtonTextColor;
        } else {
            upgradeButtonText.color = inactiveUpgradeButtonTextColor;
            upgradeCostText.color = inactiveUpgradeButtonTextColor;
            upgradeArrowImage.sprite = upgradeArrowInactiveSprite;
            hireCostText.color = inactiveHireButtonTextColor;
            hireButtonText.color = inactiveHireButtonTextColor;
        }
    }

    /// <summary>
    /// Overrides the hire area with the unlock requirement and a grey avatar. When the character
    /// has a next level, a later UpdateCell plus UpdateUpgradeAvailability rewrite these fields.
    /// </summary>
    public void SetLocked() {
        hireButton.interactable = false;
        hireCostText.color = inactiveHireButtonTextColor;
        hireButtonText.color = inactiveHireButtonTextColor;
        upgradeArrowImage.gameObject.SetActive(false);
        hireButtonText.text = "UNLOCK ON";
        hireCostText.text = "ROOM LVL " + characterState.SpawnRoomLevel;
        hireCostText.fontSize = lockedCharacterHireCostTextSize;
        currentLevelInfoText.text = characterState.RoomName;
        characterAvatarImage.sprite = CharacterAvatars.GetInactiveAvatarSprite(characterState.Name);
    }

    public void OnUpgradeButtonPressed() {
        characterBoostUI.OnCharacterUpgradeButtonPressed(characterId);
    }
}
