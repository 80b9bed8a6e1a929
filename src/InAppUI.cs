using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop panel for chips and special offers, with a fader shown while a purchase runs.
/// </summary>
public class InAppUI : MonoBehaviour
{
    private const string DEFAULT_HEADER_TEXT = "BUY PLAYING CHIPS";
    private const string SPECIAL_OFFER_HEADER_TEXT = "SPECIAL OFFERS";

    private static InAppUI _instance;

    /// <summary>
    /// Lazily finds the scene instance on first access and caches it.
    /// </summary>
    public static InAppUI instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InAppUI>();
            }
            return _instance;
        }
    }

    [Tooltip("If checked then the application don't use the IAP modul")]
    public bool useIAP = false;

    [Tooltip("In App container panel for ShowInAppPanel(SetActive(bool))")]
    public Transform inAppPanel;

    [Tooltip("Header text for change")]
    public Text HeaderText;

    [Tooltip("Normal Offer Buttons panel")]
    public Transform normalInAppButtons;

    [Tooltip("Offers amount text objects (amount + currency), for update if the inapp panel is opening")]
    public List<Text> offerAmountTexts;

    [Tooltip("Special Offer Buttons panel")]
    public Transform specialInAppButtons;

    [Tooltip("Special Offers title text objects")]
    public List<Text> specialOfferTitleTexts;

    [Tooltip("Drag here the InApp fade transform")]
    public Transform faderTransform;

    [Tooltip("Fade speed in float")]
    public float fadeSpeed;

    [Tooltip("Pointer to the ScrollView child for select SpecialOffers and NormalOffers")]
    public Transform ScrollView;

    private Image faderImage = null;
    private ScrollRect scrollRect = null;

    /// <summary>
    /// At the start of the game we make sure the panel and the fader are deactivated
    /// </summary>
    void Start()
    {
        // Needed before any fade, as FadeToPurchase reads and writes this image.
        faderImage = faderTransform.GetComponent<Image>();

        //Make sure the fader image alpha is 0
        Color imgColor = faderImage.color;
        // Starts fully transparent so the first fade begins from alpha 0.
        faderImage.color = new Color(imgColor.r, imgColor.g, imgColor.b, 0f);
        StopCoroutine(FadeToPurchase(0f, fadeSpeed, string.Empty));
        faderTransform.gameObject.SetActive(false);
        
        //Get attached ScrollRect Component
        scrollRect = ScrollView.GetComponent<ScrollRect>();

        //We make sure that the normal offers are enabled at the intro
        SetOfferButtons(false);

        //We don't show the panel as default
        ShowInAppPanel(false);
        
    }



    /// <summary>
    /// Function for turn visible or not the InApp panel for interface
    /// </summary>
    /// <param name="visible"></param>
    public void ShowInAppPanel(bool visible)
    {
        if (inAppPanel != null)
        {
            if(visible)
            {
                // Normal offer prices are refreshed only when the panel opens.
                InAppController.instance.UpdateOfferTexts(false);
            }

            //Mandatory lines for ScrollRect components
            scrollRect.content = normalInAppButtons.GetComponent<RectTransform>();
            SetOfferButtons(false);

            inAppPanel.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Show Special Offers Panel
    /// </summary>
    /// <param name="visible"></param>
    public void ShowSpecialOfferInAppPanel(bool visible)
    {
        if (inAppPanel != null)
        {
            // Special prices are refreshed even when visible is false.
            InAppController.instance.UpdateOfferTexts(true);

            //Mandatory lines for ScrollRect components
            scrollRect.content = specialInAppButtons.GetComponent<RectTransform>();
            SetOfferButtons(true);

            inAppPanel.gameObject.SetActive(visible); //Show panel, after resetting Scrollview
        }
    }

    /// <summary>
    /// Exactly one button panel is active, and the header matches it.
    /// </summary>
    public void SetOfferButtons(bool discount)
    {
        normalInAppButtons.gameObject.SetActive(!discount);
        specialInAppButtons.gameObject.SetActive(discount);
        HeaderText.text = discount ? SPECIAL_OFFER_HEADER_TEXT : DEFAULT_HEADER_TEXT;
    }

    public void BuyTokensMock(int tokenAmount)
    {
        InAppController.instance.Token_ModifyMock(tokenAmount);
        ShowInAppPanel(false);
    }

    /// <summary>
    /// Without IAP every item gives 50 tokens, whatever itemId is.
    /// </summary>
    public void purchaseSomething(string itemId)
    {
        if (useIAP) // Buy some Item with the help of IAPManager
        {
            // With IAP the screen fades to 0.8 alpha first, and the purchase starts only after
            // that.
            StartCoroutine(FadeToPurchase(0.8f, fadeSpeed, itemId));
        }
        else         // Buy tokens without the help of IAP
        {
            InAppController.instance.Token_ModifyMock(50);
            ShowInAppPanel(false);
        }
    }

    /*
	 * Restore a previous purchase if it was not complete in the other session
	 * */
    public void restorePrevPurchases()
    {
        if (useIAP)
        {
            // "restore_IAP" is a reserved id that FadeToPurchase treats as a restore request.
            StartCoroutine(FadeToPurchase(0.8f, fadeSpeed, "restore_IAP"));
        }
    }


    /// <summary>
    /// Function for transforming to a new looking scene at activating the InAppPanel 
    /// </summary>
    /// <param name="aValue"></param>
    /// <param name="aTime"></param>
    public IEnumerator FadeToPurchase(float aValue, float aTime, string itemId = "")
    {
        // Lerp runs from the starting alpha to the target with t growing by deltaTime/aTime, so
        // the fade lasts about aTime seconds.
        float alpha = faderImage.color.a;
        float t = 0;

        faderTransform.gameObject.SetActive(true);
        // Ends once Lerp clamps at t >= 1 and alpha equals the target exactly.
        while (faderImage.color.a != aValue)
        {
            t += Time.deltaTime / aTime;
            Color newColor = new Color(faderImage.color.r, faderImage.color.g, faderImage.color.b, Mathf.Lerp(alpha, aValue, t));
            faderImage.color = newColor;
            yield return null;
        }

        // Fading to 0 also hides the shop; any other target starts the buy or restore.
        if (aValue == 0f)
        {
            faderTransform.gameObject.SetActive(false);
            ShowInAppPanel(false);
        }
        else // Start some purchase if the itemId is set
        {
            if (itemId == "restore_IAP")
            {
                InAppController.instance.RestorePreviouslyPurchases();
            }
            else if (itemId != string.Empty)
            {
                InAppController.instance.BuySomething(itemId);
            }
        }

    }

    /// <summary>
    /// Called when a purchase finishes to clear the fader and close the shop.
    /// </summary>
    public void FadeOut()
    {
        StartCoroutine(FadeToPurchase(0f, fadeSpeed, string.Empty));
    }

    /// <summary>
    /// Function for update the token amounts in the InApp panel
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="price"></param>
    public void SetPriceText(string itemID, string price, bool discount)
    {
        // Ids that have no text in this list (the other list's packs, the special offer) are skipped.
        int textIndex = 0;

        if(!discount)
        {
            //Get list number
            switch (itemID)
            {
                case "tokens_50":
                    textIndex = 0;
                    break;
                case "tokens_170":
                    textIndex = 1;
                    break;
                case "tokens_350":
                    textIndex = 2;
                    break;
                case "tokens_800":
                    textIndex = 3;
                    break;
                // The no-ads item uses the same id in both lists, always at index 4.
                case "no_ads_item_id":
                    textIndex = 4;
                    break;
                default:
                    return;
            }

            offerAmountTexts[textIndex].text = price;   //MainText

        }
        else // Set Special offer's Titletexts
        {
            //Get list number
            switch (itemID)
            {
                case "discount_tokens_50":
                    textIndex = 0;
                    break;
                case "discount_tokens_170":
                    textIndex = 1;
                    break;
                case "discount_tokens_350":
                    textIndex = 2;
                    break;
                case "discount_tokens_800":
                    textIndex = 3;
                    break;
                case "no_ads_item_id":
                    textIndex = 4;
                    break;
                default:
                    return;
            }
            specialOfferTitleTexts[textIndex].text = price; //DiscountText
        }
    }
}
