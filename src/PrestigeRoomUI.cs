/*
 * Keeps the prestige room panel's texts, buttons and visibility in step with pushed values. Every
 * matching text or button receives the same value. Upgrade clicks go to the controller given
 * through SetController. The panel hides when a popup opens and returns when all popups close, and
 * all three subscriptions are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigeRoomUI : MonoBehaviour
{
	private PrestigeRoomController prestigeRoomController;

	public Text[] levelTexts;
	public Text[] upgradeCostTexts;
	public Text[] bonusTexts;
	public Button[] upgradeButtons;
	public GameObject[] upgradeButtonGlows;
	public GameObject casinoUIElements;
	public GameObject rocketUIElements;
	public Text tokenText;

	private PrestigeButton[] prestigeButtons;
	private CanvasGroup canvasGroup;

	void Awake()
	{
		// Collects only the PrestigeButtons active when Awake runs, so ones that appear later are
		// not updated.
		prestigeButtons = FindObjectsOfType<PrestigeButton>();

		CurrencyController.onTokenModified += UpdateTokenText;

		canvasGroup = GetComponent<CanvasGroup>();
	}

	void Start()
	{
		Popup.OnPopupOpened += HidePanels;
		Popup.OnAllPopupsClosed += ShowActivePanel;
	}

	void OnDestroy()
	{
		CurrencyController.onTokenModified -= UpdateTokenText;
		Popup.OnPopupOpened -= HidePanels;
		Popup.OnAllPopupsClosed -= ShowActivePanel;
	}

	public void SetController(PrestigeRoomController prc)
	{
		prestigeRoomController = prc;
	}

	public void UpdateCostProgress(float progress)
	{
		for(int i = 0; i < prestigeButtons.Length; ++i)
		{
			prestigeButtons[i].UpdateCostProgress(progress);
		}
	}

	public void UpdateUpgradeAvailability(bool canUpgrade)
	{
		for(int i = 0; i < upgradeButtons.Length; ++i)
		{
			upgradeButtons[i].interactable = canUpgrade;
			// upgradeButtonGlows is indexed alongside upgradeButtons, so it needs at least as many
			// entries, and each button needs a TweenScale.
			upgradeButtonGlows[i].SetActive(canUpgrade);
			TweenScale tweenScale = upgradeButtons[i].GetComponent<TweenScale>();
			if(tweenScale.enabled != canUpgrade)
			{
				tweenScale.enabled = canUpgrade;
				if(canUpgrade)
				{
					tweenScale.ResetToBeginning();
					tweenScale.PlayForward();
				}
				else
				{
					// Puts the button back at the tween's starting scale rather than wherever the
					// pulse stopped.
					upgradeButtons[i].transform.localScale = tweenScale.from;
				}
			}
		}

		for(int i = 0; i < prestigeButtons.Length; ++i)
		{
			prestigeButtons[i].SetUpgradeAvailability(canUpgrade);
		}
	}

	public void UpdateLevel(int level, int maxLevel)
	{
		UpdateActivePanel();

		for(int i = 0; i < levelTexts.Length; ++i)
		{
			levelTexts[i].text = level.ToString() + "/" + maxLevel;
		}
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
		// Levels below 16 show the casino elements, and 16 and above show the rocket elements.
		bool isCasinoViewType = PrestigeRoomController.Level < 16;
		casinoUIElements.SetActive(isCasinoViewType);
		rocketUIElements.SetActive(!isCasinoViewType);
		canvasGroup.alpha = 1;
		canvasGroup.blocksRaycasts = canvasGroup.interactable = true;
	}

	void HidePanels()
	{
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = canvasGroup.interactable = false;
	}

	public void UpdateUpgradeCost(BigInteger upgradeCost)
	{
		for(int i = 0; i < upgradeCostTexts.Length; ++i)
		{
			upgradeCostTexts[i].text = upgradeCost.ToStringFormatted();
		}
	}

	public void UpdateBonus(int bonusPercent)
	{
		// Reads the boost from PrestigeRoomController and not from the argument; for example, 250
		// becomes 2.5 and displays as x2.5.
		string bonusPercentString = "x" + (PrestigeRoomController.GetAllBoostPercentUI() / 100.0f).ToString("###0.0");

		for(int i = 0; i < bonusTexts.Length; ++i)
		{
			bonusTexts[i].text = bonusPercentString;
		}
	}

	public void OnUpgradeButtonClicked()
	{
		prestigeRoomController.OnUpgrade();
	}

	void UpdateTokenText(int token)
	{
		tokenText.text = "" + token;
	}
}
