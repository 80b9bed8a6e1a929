/*
 * Drives one room's panel. RoomController pushes level, cost, fix coin and productivity through
 * the Update methods and chooses the buttons through SetActiveButtons. Between those calls, static
 * events from the currency, project and cutscene controllers keep the buttons and the panel's
 * visibility current. Subscriptions are made in Start and removed in OnDestroy. SetRoomController
 * must run before Start, because Start calls UpdateButtonAvailabilities, which reads
 * roomController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RoomUI : MonoBehaviour {

    public int id;
    //UI references
    public GameObject roomPanelContainer;
    public GameObject hideablePanel;
    public Text currentLevelText;
    public Text fixCoinText;
    public Text upgradeButtonText;
    public Text upgradeCostText;
    public Text maxLevelText;

    public Button upgradeButton;
    public Image upgradeArrowImage;
    public Sprite upgradeArrowActiveSprite;
    public Sprite upgradeArrowInactiveSprite;

    public Button startProjectButton;
    public Button hireCharacterButton;

    public Slider ProductivitySlider;

    public float pitchToAddOnUpgrade;
    public float pitchTimeoutSec;

    private RoomController roomController;
    private AudioClipPlayer audioClipPlayer;
    /// <summary>
    /// Pitch offset for the next upgrade sound. It grows by pitchToAddOnUpgrade on each upgrade and
    /// drops back to zero after pitchTimeoutSec with no upgrade.
    /// </summary>
    private float currentExtraPitch;

    public void SetRoomController(RoomController rc)
    {
        this.roomController = rc;
    }

    private void Awake()
    {
        audioClipPlayer = GetComponent<AudioClipPlayer>();
    }

    private void Start()
    {
        CurrencyController.onCoinModified += UpdateButtonAvailabilities;
        InitProjectHandlers();
        InitCutsceneHandlers();
        UpdateButtonAvailabilities();
    }

    private void InitProjectHandlers()
    {
        ProjectController.onProjectStarted += OnProjectStarted;

        ProjectController.onProjectFailed += OnProjectStopped;
        ProjectController.onProjectCompleted += OnProjectStopped;
    }

    private void InitCutsceneHandlers()
    {
        CutsceneController.onCutsceneStarted += HideRoomPanel;
        CutsceneController.onIngameControlledCutsceneStarted += HideRoomPanel;
        CutsceneController.onCutsceneStopped += ShowRoomPanel;
        CutsceneController.onIngameControlledCutsceneStopped += ShowRoomPanel;
    }

    private void HideRoomPanel()
    {
        roomPanelContainer.SetActive(false);
    }

    private void ShowRoomPanel()
    {
        roomPanelContainer.SetActive(true);
    }

    private void OnDestroy()
    {
        CurrencyController.onCoinModified -= UpdateButtonAvailabilities;

        ProjectController.onProjectStarted -= OnProjectStarted;
        ProjectController.onProjectFailed -= OnProjectStopped;
        ProjectController.onProjectCompleted -= OnProjectStopped;

        CutsceneController.onCutsceneStarted -= HideRoomPanel;
        CutsceneController.onIngameControlledCutsceneStarted -= HideRoomPanel;
        CutsceneController.onCutsceneStopped -= ShowRoomPanel;
        CutsceneController.onIngameControlledCutsceneStopped -= ShowRoomPanel;
    }

    /// <summary>
    /// At most one of the three buttons is shown. Upgrade appears in a room that cannot start
    /// projects, when no project is active. Start project appears when the project character is
    /// hired. Hire appears when it is not hired and no project is active. With a project running
    /// and the character hired, only the start button shows, and it is disabled. With a project
    /// running and the character not hired, no button shows.
    /// </summary>
    public void SetActiveButtons(bool isProjectActive, bool canStartProjectInRoom, bool canUpgrade)
    {
        bool upgradeAvailable = !isProjectActive && !canStartProjectInRoom;    
        upgradeButton.interactable = upgradeAvailable && canUpgrade;
        upgradeButton.gameObject.SetActive(upgradeAvailable);


        bool startProjectAvailable = canStartProjectInRoom && IsCurrentProjectCharacterHired();
        startProjectButton.interactable = startProjectAvailable && !isProjectActive;
        startProjectButton.gameObject.SetActive(startProjectAvailable);


        var hireCharacterAvailable = !isProjectActive && canStartProjectInRoom && !IsCurrentProjectCharacterHired();
        hireCharacterButton.gameObject.SetActive(hireCharacterAvailable);
        hireCharacterButton.interactable = hireCharacterAvailable && CanHireCharacter();
    }

    private bool IsCurrentProjectCharacterHired()
    {
        // Both helpers ask about the character of ProjectController's current project, not about a
        // value tied to this room.
        return CharacterBoostController.IsCharacterHired(ProjectController.GetProjectCharacterName());
    }

    private bool CanHireCharacter()
    {
        return CharacterBoostController.CanUpgradeCharacter(ProjectController.GetProjectCharacterName());
    }

    /// <summary>
    /// The project data is not checked, so every room's start button follows every project start
    /// and stop.
    /// </summary>
    private void OnProjectStarted(ProjectData pd)
    {
        startProjectButton.interactable = false;
    }

    private void OnProjectStopped(ProjectData pd)
    {
        startProjectButton.interactable = true;
    }

    /// <summary>
    /// Runs on each coin change. Project rooms only refresh whether the hire button is clickable.
    /// Other rooms set the arrow sprite and the upgrade button from CanUpgrade. Visibility is left
    /// to SetActiveButtons.
    /// </summary>
    public void UpdateButtonAvailabilities()
    {
        if (roomController.CanStartProjectInRoom)
        {
            hireCharacterButton.interactable = CanHireCharacter();
        }
        else if (roomController.CanUpgrade())
        {
            upgradeArrowImage.sprite = upgradeArrowActiveSprite;
            upgradeButton.interactable = true;
        }
        else
        {
            upgradeArrowImage.sprite = upgradeArrowInactiveSprite;
            upgradeButton.interactable = false;
        }
    }



    /// <summary>
    /// One tap target that acts as whichever button is relevant, checked in order. It starts a
    /// project if that button is shown and enabled. Otherwise it opens the character UI if hire is
    /// shown. Otherwise it upgrades if the room cannot start projects. A project room with a
    /// project running and its character hired falls through all three and does nothing.
    /// </summary>
    public void OnUpgradeParentButtonClicked()
    {
        if (startProjectButton.gameObject.activeSelf && startProjectButton.interactable)
        {
            ProjectController.instance.StartProject();
        }
        else if (hireCharacterButton.gameObject.activeSelf)
        {
            CharacterBoostController.ShowHideUI();
        }
        else if (!roomController.CanStartProjectInRoom)
        {
            PlaySFX();
            roomController.OnUpgrade();
        }
    }

    public void OnUpgradeButtonClicked()
    {
        PlaySFX();
        roomController.OnUpgrade();
    }

    private void PlaySFX()
    {
        // Cancelling the pending reset lets quick taps stack. With pitchToAddOnUpgrade 0.1, three
        // taps inside the timeout play at 0, 0.1 and 0.2. A pause longer than pitchTimeoutSec
        // starts again at 0.
        StopAllCoroutines();
        audioClipPlayer.PlayClip(currentExtraPitch);
        currentExtraPitch += pitchToAddOnUpgrade;

        StartCoroutine(ResetPitchAfterTimeout());
    }

    private IEnumerator ResetPitchAfterTimeout()
    {
        yield return new WaitForSeconds(pitchTimeoutSec);
        currentExtraPitch = 0;
    }

    public void OnProjectStartButtonClicked()
    {
        ProjectController.instance.StartProject();
    }

    public void OnHireCharacterButtonClicked()
    {
        CharacterBoostController.ShowHideUI();
    }

    public void UpdateCurrentLevel(int currentLevel)
    {
        currentLevelText.text = "Level " + currentLevel;   
    }

    public void UpdateUpgradeCost(BigInteger upgradeCost)
    {
        upgradeCostText.text = upgradeCost.ToStringFormatted();
    }

    /// <summary>
    /// No method in this class shows the cost text, button label or arrow again, or hides the
    /// max-level label.
    /// </summary>
    public void ShowMaxLevelText()
    {
        upgradeButton.interactable = false;
        upgradeCostText.gameObject.SetActive(false);
        upgradeButtonText.gameObject.SetActive(false);
        maxLevelText.gameObject.SetActive(true);

        upgradeArrowImage.gameObject.SetActive(false);
    }

    public void UpdateFixCoin(BigInteger fixCoin)
    {
        fixCoinText.text = fixCoin.ToStringFormatted();
    }

    public void UpdateProductivity(int productivity, int productivityTargetAmount)
    {
        // The max is set before the value because Slider clamps value to its range. Raising the
        // target from 10 to 20 with productivity 15 would otherwise store 10.
        ProductivitySlider.maxValue = productivityTargetAmount;

        //lil trick to make the slider jump to the end (productivityTargetAmount) without anomations before reward is started
        if (productivity == productivityTargetAmount)
        {
            ProductivitySlider.value = productivityTargetAmount;
        }
        else
        {
            ProductivitySlider.value = productivity;
        }
    }

    public void SetInfoVisible(bool isVisible)
    {
        hideablePanel.SetActive(isVisible);
    }
}
