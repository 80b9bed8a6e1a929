/*
 * Keeps popups mutually exclusive: enabling one deactivates every other active Popup and then
 * raises OnPopupOpened. OnAllPopupsClosed is raised when a disable leaves no popup active, and
 * also by CloseAllPopups. Both checks use FindObjectsOfType, which returns active objects only, so
 * "open" here means active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup : MonoBehaviour
{
    public delegate void PopupOpenedHandler();
    public static event PopupOpenedHandler OnPopupOpened = delegate { };

    public delegate void AllPopupsClosedHandler();
    public static event AllPopupsClosedHandler OnAllPopupsClosed = delegate { };

    private void OnEnable()
    {
        CloseOtherPopups();

        OnPopupOpened();
    }

    private void CloseOtherPopups()
    {
        var popups = new List<Popup>(FindObjectsOfType<Popup>());
        // Leaves out this popup so it is not closed by its own enabling.
        popups.Remove(this);
        for (var i = 0; i < popups.Count; i++)
        {
            popups[i].gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (AreAllPopupsClosed())
        {
            OnAllPopupsClosed();
        }
    }

    public static bool AreAllPopupsClosed()
    {
        return FindObjectsOfType<Popup>().Length == 0;
    }

    public static void CloseAllPopups()
    {
        var popups = FindObjectsOfType<Popup>();
        for (var i = 0; i < popups.Length; i++)
        {
            popups[i].gameObject.SetActive(false);
        }
        // This is raised even when nothing was open. The last popup's OnDisable may already have
        // raised it during the loop.
        OnAllPopupsClosed();
    }
}
