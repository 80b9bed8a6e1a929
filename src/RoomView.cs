/*
 * Shows or hides the info panels of every RoomUI as one group and keeps the info button's badge in
 * step. ShowHideAllRoomInfos toggles the player's choice and stores it in PlayerPrefs. Popups,
 * view changes and zoom can hide the panels for a while without changing that choice.
 * UpdateInfoVisibility restores the choice when the room view is shown unzoomed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomView : MonoBehaviour {

    public delegate void ShowHideAllRoomInfo();
    /// <summary>
    /// Starts with an empty delegate, so raising it needs no null check.
    /// </summary>
    public static event ShowHideAllRoomInfo onShowHideAllRoomInfo = delegate { };
    public Text tokenText;

    private RoomUI[] roomUIs;
    private bool roomInfosVisible;
    private BadgeNotifier infoButtonBN;


    private bool isZoomedIn;

    private void Awake()
    {
        // Collected once in Awake, so RoomUI objects created later are not included.
        roomUIs = FindObjectsOfType<RoomUI>();
        infoButtonBN = GameObject.Find("InfoButton").GetComponent<BadgeNotifier>();
        CurrencyController.onTokenModified += UpdateTokenText;
        CurrencyController.onCoinModified += UpdateNotificationBadgeVisibility;
    }

    private void Start()
    {
        Popup.OnPopupOpened += OnPopupOpened;

        Popup.OnAllPopupsClosed += UpdateInfoVisibility;
        GameController.onGameViewChanged += UpdateInfoVisibility;
        ZoomButton.onTransitionedToZoomCamera += OnTransitionedToZoomCamera;
        ZoomButton.onZoomedOut += OnZoomedOut;

        // Defaults to 0, so the infos start hidden until the player turns them on.
        int roomInfoVisiblePrefValue = PlayerPrefs.GetInt("roomInfosVisible", 0);
        if (roomInfoVisiblePrefValue == 0)
        {
            this.roomInfosVisible = false;
        }
        else
        {
            this.roomInfosVisible = true;
        }
        SetInfosVisible(this.roomInfosVisible);
    }

    private void OnDestroy()
    {
        CurrencyController.onTokenModified -= UpdateTokenText;
        CurrencyController.onCoinModified -= UpdateNotificationBadgeVisibility;
        Popup.OnPopupOpened -= OnPopupOpened;
        Popup.OnAllPopupsClosed -= UpdateInfoVisibility;
        GameController.onGameViewChanged -= UpdateInfoVisibility;
        ZoomButton.onTransitionedToZoomCamera -= OnTransitionedToZoomCamera;
        ZoomButton.onZoomedOut -= OnZoomedOut;
    }

    private void OnPopupOpened()
    {
        SetInfosVisible(false);
    }

    private void UpdateNotificationBadgeVisibility()
    {
        // The badge shows only while the infos are hidden by choice and at least one room can be
        // upgraded.
        infoButtonBN.SetNotificationBadgeVisibility(!roomInfosVisible && RoomController.CanUpgradeAtleastOneRoom());
    }

    private void UpdateTokenText(int token)
    {
        tokenText.text = string.Empty + token;
    }

    public void ShowHideAllRoomInfos()
    {
        Popup.CloseAllPopups();

        roomInfosVisible = !roomInfosVisible;
        SetInfosVisible(roomInfosVisible);
        PlayerPrefs.SetInt("roomInfosVisible", roomInfosVisible ? 1 : 0);

        // Raised on both showing and hiding. T00400_RoomUpgradeTutorialStep advances on it.
        onShowHideAllRoomInfo();
    }

    private void UpdateInfoVisibility()
    {
        // Leaving the room view clears the zoom flag, so returning to it shows the infos even
        // without a zoom-out event.
        if (GameController.gameViewType != GameViewType.ROOM)
        {
            isZoomedIn = false;
        }

        if (GameController.gameViewType == GameViewType.ROOM && !isZoomedIn)
        {
            SetInfosVisible(roomInfosVisible);
        }
        else
        {
            SetInfosVisible(false);
        }
    }

    private void SetInfosVisible(bool isVisible)
    {
        foreach (RoomUI ru in roomUIs)
        {
            ru.SetInfoVisible(isVisible);
        }
        // The badge reads the stored choice roomInfosVisible, not isVisible, so a temporary hide
        // by a popup does not make it appear.
        UpdateNotificationBadgeVisibility();
    }

    private void OnTransitionedToZoomCamera()
    {
        isZoomedIn = true;
        UpdateInfoVisibility();
    }

    private void OnZoomedOut()
    {
        isZoomedIn = false;
        UpdateInfoVisibility();
    }
}
