/*
 * Presents the current project's requirement, name, avatar, coin and time progress, and reward.
 * Where an active and an inactive copy of a text exist, both are written. Callers push values in,
 * and the UI only computes fill ratios and strings. The controller's isProjectInProgress picks
 * which panel shows, and all panels hide while any popup is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProjectUI : MonoBehaviour
{
	public GameObject alwaysVisiblePanel;
	public GameObject activePanel;
	public GameObject inactivePanel;
	public Text roomLevelText;
	public Text roomLevelTextInactive;
	public Text projectNameText;
	public Text projectNameTextInactive;
	public Text rewardValueText;
	public Text rewardValueTextInactive;

	public Image coinProgressImage;
	public Text remainingTimeText;
	public Image timeProgressImage;
	public Image avatarImage;

	private ProjectController projectController;

	private ProjectUIEffects projectUIEffects;

	void Awake()
	{
		projectUIEffects = GetComponentInChildren<ProjectUIEffects>();
	}

	void Start()
	{
		Popup.OnPopupOpened += HidePanels;
		Popup.OnAllPopupsClosed += ShowActivePanel;
	}

	void OnDestroy()
	{
		Popup.OnPopupOpened -= HidePanels;
		Popup.OnAllPopupsClosed -= ShowActivePanel;
	}

	public void SetController(ProjectController pc)
	{
		projectController = pc;
	}

	public void UpdateRequirements(string roomName, int roomLevel)
	{
		roomLevelText.text = "NEXT PROJECT IN " + roomName + " LVL " + roomLevel;
		roomLevelTextInactive.text = roomLevelText.text;
	}

	public void UpdateProjectName(string projectName)
	{
		projectNameText.text = projectName;
		projectNameTextInactive.text = projectName;
	}

	public void UpdateAvatar(string characterName)
	{
		avatarImage.sprite = CharacterAvatars.GetAvatarSprite(characterName);
	}

	public void UpdateCoinProgress(BigInteger coinProgress, BigInteger coinMax)
	{
		coinProgressImage.fillAmount = CurrencyController.GetValueToMaxProgressAsFloat(coinProgress, coinMax);
	}

	public void UpdateRewardTexts(BigInteger goalCoin, BigInteger totalRewardValue)
	{
		string boostPercent = (PrestigeRoomController.GetAllBoostPercentUI() / 100.0f).ToString("###0.0");
		// The result reads as goal x boost = total, with only the total tinted through a rich-text
		// color tag.
		rewardValueText.text = goalCoin.ToStringFormatted() + " x " + boostPercent + " = <color=#fdd110>" + totalRewardValue.ToStringFormatted() + "</color>";
		rewardValueTextInactive.text = rewardValueText.text;
	}

	public void UpdateTimeProgress(float timeProgress, int timeMax)
	{
		// Shows time left, not time elapsed: timeMax 60 and timeProgress 12.5 give 47.5 formatted
		// with "F", and a fill of about 0.21.
		remainingTimeText.text = "" + (timeMax - timeProgress).ToString("F");
		timeProgressImage.fillAmount = timeProgress / timeMax;

		// Forwards the same values to the child effects component found in Awake.
		projectUIEffects.UpdateTimeProgress(timeProgress, timeMax);
	}

	public void UpdateActivePanel()
	{
		if(Popup.AreAllPopupsClosed())
		{
			ShowActivePanel();
		}
		else
		{
			HidePanels();
		}
	}

	void ShowActivePanel()
	{
		alwaysVisiblePanel.SetActive(true);
		// SetController must have run first, and exactly one of the active and inactive panels
		// shows.
		activePanel.SetActive(projectController.isProjectInProgress);
		inactivePanel.SetActive(!projectController.isProjectInProgress);
	}

	void HidePanels()
	{
		alwaysVisiblePanel.SetActive(false);
		activePanel.SetActive(false);
		inactivePanel.SetActive(false);
	}
}
