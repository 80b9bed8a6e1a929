/*
 * Button targets that ask GameController to switch to the room, gambling or prestige view.
 */
using UnityEngine;

public class GameViewTransitionButton : MonoBehaviour
{
    public void TransitionToRoomView()
    {
        GameController.TransitionToView(GameViewType.ROOM);
    }

    public void TransitionToGamblingView()
    {
        GameController.TransitionToView(GameViewType.GAMBLING);
    }

    public void TransitionToPrestigeView()
    {
        GameController.TransitionToView(GameViewType.PRESTIGE);
    }
}
