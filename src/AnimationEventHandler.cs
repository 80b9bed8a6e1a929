/*
 * Lets an animation event trigger the inspector-assigned delegate list, running all of them
 * whenever OnAnimationEvent is called.
 */
using UnityEngine;

using System.Collections.Generic;

public class AnimationEventHandler : MonoBehaviour {
    public List<EventDelegate> onAnimationEvent = new List<EventDelegate>();

	public void OnAnimationEvent()
    {
        EventDelegate.Execute(onAnimationEvent);
    }
}
