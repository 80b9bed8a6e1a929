/*
 * Places tutorial images over scene objects. Each element finds a GameObject by name and moves its
 * image to that object's screen position through the main camera. TutorialStepUI does this for all
 * its elements once, at Start, so later movement of the targets is not followed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class TutorialUIElement
{
    public Image image;
    public string targetTransformName;

    public void UpdateUIPosition()
    {
        // Needs a main camera and an active GameObject with exactly this name, since
        // GameObject.Find skips inactive objects.
        image.rectTransform.position = Camera.main.WorldToScreenPoint(
            GameObject.Find(targetTransformName).transform.position);
    }
}

public class TutorialStepUI : MonoBehaviour 
{
    public TutorialUIElement[] tutorialUIElements;

    void Start()
    {
        UpdateUIElementPositions();
    }

    void UpdateUIElementPositions()
    {
        for (int i = 0; i < tutorialUIElements.Length; i++)
        {
            tutorialUIElements[i].UpdateUIPosition();
        }
    }
}
