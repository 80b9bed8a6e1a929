/*
 * Handles the Escape key in two steps: a press while any popup is open closes all popups, and a
 * press with none open shows a quit confirmation panel. That panel's buttons either quit the
 * application or hide the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscapeKeyPressHandler : MonoBehaviour
{
    public GameObject quitQuestionPanel;
    public Button quitButton, cancelButton;

    private void Awake()
    {
        quitButton.onClick.AddListener(() => Application.Quit());
        cancelButton.onClick.AddListener(() => quitQuestionPanel.SetActive(false));
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleEscapeKeyPress();
        }
    }

    private void HandleEscapeKeyPress()
    {
        if (!Popup.AreAllPopupsClosed())
        {
            Popup.CloseAllPopups();
        } 
        else
        {
            quitQuestionPanel.SetActive(true);
        }
    }
}
