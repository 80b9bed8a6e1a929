/*
 * Connects each configured button to ReplayCutsceneController so that a click replays that
 * button's cutscene. Each time this UI is enabled, it works out again which buttons can be
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayCutsceneUI : MonoBehaviour
{
    [System.Serializable]
    public class ReplayCutsceneButton
    {
        public Button button;
        public CustomLevels cutscene;

        public void Init()
        {
            button.onClick.AddListener(() => ReplayCutsceneController.instance.ReplayCutscene(cutscene));
        }
    }

    public ReplayCutsceneButton[] replayCutsceneButtons;

    void Start()
    {
        for (var i = 0; i < replayCutsceneButtons.Length; i++)
        {
            replayCutsceneButtons[i].Init();
        }
    }

    private void OnEnable()
    {
        UpdateButtonAvailabilities();
    }

    private void UpdateButtonAvailabilities()
    {
        for (var i = 0; i < replayCutsceneButtons.Length; i++)
        {
            // A button is clickable when its cutscene's enum value is at most the prestige room
            // level, or when the controller allows any replay. For example, value 3 at level 2
            // stays disabled unless CanReplayAnyCutscene is true.
            replayCutsceneButtons[i].button.interactable = (int)replayCutsceneButtons[i].cutscene <= PrestigeRoomController.Level || ReplayCutsceneController.instance.CanReplayAnyCutscene();
        }
    }
}
