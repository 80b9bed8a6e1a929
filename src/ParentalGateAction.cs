/*
 * Puts an action behind the parental gate: the action's delegates are added to the panel's success
 * list, then the check starts.
 */
using UnityEngine;

using System.Collections.Generic;

public class ParentalGateAction : MonoBehaviour {
    public ParentalGatePanel parentalGatePanel;
    public List<EventDelegate> onSuccess = new List<EventDelegate>();

    public void DoAction()
    {
        foreach (EventDelegate eventDelegate in onSuccess)
        {
            // The panel clears this list when it hides, so the delegates are re-added on every
            // call.
            parentalGatePanel.onSuccess.Add(eventDelegate);
        }

        parentalGatePanel.DoParentalCheck();
    }
}
