/*
 * Opens and closes a panel through an Animator bool named "IsOpen", and lets its CanvasGroup block
 * raycasts and take input only while shown. Awake sets the RectTransform offsets to zero and hides
 * the panel, so the panel takes no input until Show is called.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class AnimatedUIView : MonoBehaviour
{
    private Animator animator;
    private CanvasGroup canvasGroup;

    private bool IsOpen
    {
        get
        {
            return animator.GetBool("IsOpen");
        }
        set
        {
            animator.SetBool("IsOpen", value);
        }
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();

        PlaceToCenterOfTheScreen();

        Hide();
    }

    private void PlaceToCenterOfTheScreen()
    {
        var rt = GetComponent<RectTransform>();
        // Zero offsets put every edge exactly on its anchors, so the panel's size and position
        // come from the anchor setup alone.
        rt.offsetMin = rt.offsetMax = new Vector2(0f, 0f);
    }

    public void Show()
    {
        canvasGroup.blocksRaycasts = canvasGroup.interactable = true;
        IsOpen = true;
    }

    public void Hide()
    {
        canvasGroup.blocksRaycasts = canvasGroup.interactable = false;
        IsOpen = false;
    }
}
