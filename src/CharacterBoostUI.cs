/*
 * Owns the character panel. It grows a pool of CharacterBoostCellUI rows, fills them from a list
 * of CharacterState, and on every coin change rechecks which characters can be upgraded so it can
 * update the rows and the button badge. Upgrade presses go from a cell to the
 * CharacterBoostController given by SetController.
 */
using UnityEngine;

public class CharacterBoostUI : MonoBehaviour {
    public GameObject scrollAreaContent;
    public GameObject characterBoostCellUIPrefab;
    public Transform characterBoostCellSeparator;

    private BadgeNotifier charactersButtonBN;
    private CharacterBoostController characterBoostController;
    private GameObject characterBoostPanel;
    private bool canUpgradeAtleastOneCharacter;

    private void Awake() {
        characterBoostPanel = transform.GetChild(0).gameObject;
        // Relies on a scene object named exactly "CharactersButton" that carries a BadgeNotifier.
        charactersButtonBN = GameObject.Find("CharactersButton").GetComponent<BadgeNotifier>();
        cells = new System.Collections.Generic.List<CharacterBoostCellUI>();
    }

    private void Start() {
        // The static event outlives this object, so OnDestroy removes the handler again.
        CurrencyController.onCoinModified += UpdateUpgradeAvailabilities;
    }

    private void OnDestroy() {
        CurrencyController.onCoinModified -= UpdateUpgradeAvailabilities;
    }

    public void SetController(CharacterBoostController cbc) {
        characterBoostController = cbc;
    }
    
#region Cell Creation
    private System.Collections.Generic.List<CharacterBoostCellUI> cells;

    public void UpdateCharacterCells(System.Collections.Generic.List<CharacterState> characterStates) {
        CreateCellsIfNeeded(characterStates);
        //At this point we have enough characterBoostCells. Now we update their values

        for(int i = 0; i < characterStates.Count; i++) {
            // Cells match states by list index. UpdateUpgradeAvailabilities runs afterwards, so
            // locked rows get SetLocked on top of the freshly written texts.
            cells[i].UpdateCell(characterStates[i]);
        }
        
        UpdateUpgradeAvailabilities();
        PositionSeparator();
    }

    private void CreateCellsIfNeeded(System.Collections.Generic.List<CharacterState> characterStates) {
        // Rows are only added, so a shorter list leaves the extra rows untouched.
        int neededAdditionalCells = characterStates.Count - cells.Count;
        for (int i = 0; i < neededAdditionalCells; i++) {
            cells.Add(CreateCharacterBoostCell());
        }
    }

    private CharacterBoostCellUI CreateCharacterBoostCell() {
        GameObject newCell = Instantiate(characterBoostCellUIPrefab);
        newCell.transform.SetParent(scrollAreaContent.transform, false);
        CharacterBoostCellUI characterCell = newCell.GetComponent<CharacterBoostCellUI>();
        characterCell.characterBoostUI = this;
        return characterCell;
    }
#endregion

    public void UpdateUpgradeAvailabilities() {
        canUpgradeAtleastOneCharacter = false;
        for (int i = 0; i < cells.Count; i++) {
            int characterId = cells[i].characterId;
            bool isUpgradable = CharacterBoostController.CanUpgradeCharacter(characterId);
            bool isCharacterUnlocked = CharacterBoostController.IsCharacterUnlocked(characterId);
            // The badge counts only characters that are both unlocked and affordable.
            if (isUpgradable && isCharacterUnlocked) {
                canUpgradeAtleastOneCharacter = true;
            }
            bool hasNextLevel = CharacterBoostController.CharacterHasNextLevel(characterId);
            // Row visuals are refreshed only while the panel is open and the character has a next
            // level. ShowHide reruns this after toggling, so opening the panel catches the rows
            // up.
            if (characterBoostPanel.activeSelf && hasNextLevel) {
                if (isCharacterUnlocked) {
                    cells[i].UpdateUpgradeAvailability(isUpgradable);
                }
                else {
                    cells[i].SetLocked();
                }
            }
        }
        UpdateNotificationBadgeVisibility();
    }

    private void UpdateNotificationBadgeVisibility() {
        charactersButtonBN.SetNotificationBadgeVisibility(canUpgradeAtleastOneCharacter && !characterBoostPanel.activeSelf);
    }

    private void PositionSeparator() {
        for (int i = 0; i < cells.Count; i++) {
            if (CharacterBoostController.IsGamblingCharacter(cells[i].characterId)) {
                // Moves the separator to child position i of its parent at the first gambling
                // character. If there is no gambling character, it stays where it is.
                characterBoostCellSeparator.SetSiblingIndex(i);
                break;
            }
        }
    }


    public void ShowHide() {
        characterBoostPanel.SetActive(!characterBoostPanel.activeSelf);
        UpdateUpgradeAvailabilities();
    }

    public void OnCharacterUpgradeButtonPressed(int characterId) {
        characterBoostController.OnCharacterUpgrade(characterId);
    }
}
