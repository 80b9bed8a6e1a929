/*
 * Lets the player pull a slot machine handle by dragging with touch or mouse. A press records its
 * start point. While the press is dragged and this object is the EventSystem's current selection,
 * the top knob moves vertically between its initial and activation positions. The bottom part
 * tilts up to 90 degrees along with it. Pulling past the activation position calls this tier's
 * gamble handler on GamblingRoomUI, and releasing snaps both parts back to rest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HandleMover : MonoBehaviour
{
    private readonly Vector3 BOTTOM_INITIAL_ROTATION = new Vector3(0, 0, 0);
    private const float scale = 1;

    public Transform bottom;
    public Transform top;

    public GamblingRoomUI gamblingRoomUI;
    public Transform topActivationTransform;
    public Transform topInitialTransform;

    public GamblingTierData.Tier gamblingTier;

    private Vector3 lastInputPosition;

    void Update()
    {
        // Touch is checked first. When there are no touches, or the first touch is in another
        // phase, the mouse branches run.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            lastInputPosition = Input.GetTouch(0).position;
        }
        else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            // Drags count only while this handle is the EventSystem's selected object.
            if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject == gameObject)
            {
                UpdateHandleParts(Input.GetTouch(0).position);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            lastInputPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            if (EventSystem.current.IsPointerOverGameObject() && EventSystem.current.currentSelectedGameObject == gameObject)
            {
                UpdateHandleParts(Input.mousePosition);
            }
        }
        else
        {
            // With no press held, both parts return to rest every frame.
            bottom.localEulerAngles = BOTTOM_INITIAL_ROTATION;
            top.localPosition = topInitialTransform.localPosition;
        }
    }

    private void UpdateHandleParts(Vector3 currentInputPos)
    {
        // Positive when the pointer moved down since the last update. The last position is updated
        // before the limits are checked, so a move that is rejected is not added to the next one.
        var translate = (lastInputPosition.y - currentInputPos.y) * scale;
        lastInputPosition = currentInputPos;

        var topPos = top.localPosition.y;
        var lowerLimit = topActivationTransform.localPosition.y;
        var upperLimit = topInitialTransform.localPosition.y;

        if (translate > 0)
        {
            if (top.localPosition.y - translate >= lowerLimit)
            {
                top.Translate(0f, -translate, 0f);

                // Bottom movement
                var angleDiff = 1 - ((topPos - translate) - lowerLimit) / (upperLimit - lowerLimit);
                bottom.localRotation = Quaternion.Euler(angleDiff * 90, 0, 0);
            }
            else
            {
                // When the step would pass the activation position, the knob stays put and this
                // tier's gamble handler runs instead.
                if (gamblingTier == GamblingTierData.Tier.TIER_1)
                {
                    gamblingRoomUI.OnGambling1Clicked();
                }
                else if (gamblingTier == GamblingTierData.Tier.TIER_2)
                {
                    gamblingRoomUI.OnGambling2Clicked();
                }
                else if (gamblingTier == GamblingTierData.Tier.TIER_3)
                {
                    gamblingRoomUI.OnGambling3Clicked();
                }
            }
        }
        else
        {
            // Upward drags stop at the initial position; a step that would pass it is ignored.
            if (topPos - translate <= upperLimit)
            {
                top.Translate(0f, -translate, 0f);

                // Bottom movement
                var angleDiff = 1 - ((topPos - translate) - lowerLimit) / (upperLimit - lowerLimit);
                bottom.localRotation = Quaternion.Euler(angleDiff * 90, 0, 0);
            }
        }
    }
}
