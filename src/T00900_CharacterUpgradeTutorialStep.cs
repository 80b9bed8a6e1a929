/*
 * Prompts the player to open the character popup, upgrade the first room's character and close the
 * popup. Any opened popup shows the upgrade hint. Only an upgrade of the named character reports
 * logical completion and shows the close hint. Closing all popups finishes the step.
 */
using UnityEngine;


public class T00900_CharacterUpgradeTutorialStep : TutorialStepBase
{
    public GameObject t00900_CharacterUpgrade_0_OpenPopup;
    public GameObject t00900_CharacterUpgrade_1_Upgrade;
    public GameObject t00900_CharacterUpgrade_2_ClosePopup;


    public override TutorialStepId GetTutorialStepId()
    {
        return TutorialStepId.T00900_CharacterUpgrade;
    }

    protected override void Init()
    {
        Popup.OnPopupOpened += OnPopupOpened;
        Popup.OnAllPopupsClosed += OnAllPopupsClosed;
        CharacterBoostController.onCharacterUpgrade += OnCharacterUpgrade;

        t00900_CharacterUpgrade_0_OpenPopup.SetActive(true);
    }

    private void OnPopupOpened()
    {
        t00900_CharacterUpgrade_0_OpenPopup.SetActive(false);
        t00900_CharacterUpgrade_1_Upgrade.SetActive(true);
    }

    private void OnCharacterUpgrade(CharacterState upgradedCharacter)
    {
        // Compared by exact name string, so an upgrade of any other character leaves the upgrade
        // hint showing.
        if (upgradedCharacter.Name == "CharacterMiamiMike") // ID of character on the first room
        {
            OnLogicallyCompleted();
            t00900_CharacterUpgrade_1_Upgrade.SetActive(false);
            t00900_CharacterUpgrade_2_ClosePopup.SetActive(true);
        }
    }

    private void OnAllPopupsClosed()
    {
        // Reacts at every stage, so closing all popups before upgrading also ends the step.
        OnCompleted();
    }

    protected override void OnSkip()
    {
    }

    protected override void Cleanup()
    {
        Popup.OnPopupOpened -= OnPopupOpened;
        Popup.OnAllPopupsClosed -= OnAllPopupsClosed;
        CharacterBoostController.onCharacterUpgrade -= OnCharacterUpgrade;
    }
}
