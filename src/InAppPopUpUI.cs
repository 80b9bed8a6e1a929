/*
 * A lazily found UI entry point that forwards free token grants and purchases by item id to
 * InAppController, and opens the pop-up panel when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppPopUpUI : MonoBehaviour {

    private static InAppPopUpUI _instance;
    public Transform popUpWiondowPanel;

	public static InAppPopUpUI instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InAppPopUpUI>();
			}
			return _instance;
		}
	}

    void Start()
    {
 
    }

    public void GetFreeTokens( int tokenAmount)
	{
		InAppController.instance.GiveSomeChipsForFree (tokenAmount);
	}

	public void BuyTokens(string itemId)
	{
		InAppController.instance.BuySomething (itemId);
	}

    public void ShowOnceInALifePanel()
    {
		if(popUpWiondowPanel != null)
			popUpWiondowPanel.gameObject.SetActive (true);
    }
}
