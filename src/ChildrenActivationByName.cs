/*
 * Switches this object's direct children on or off, either all at once or by matching each child's
 * name against a list.
 */
using UnityEngine;

using System.Collections.Generic;

public class ChildrenActivationByName : MonoBehaviour {

    public ChildrenActivationByName()
	{
	}

	public void SetChildrenActivation(bool isActive)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(isActive);
		}
	}

    public void SetActiveChildren(List<string> childrenNameFilter)
    {
        // A null filter acts as an empty list, so every child ends up inactive.
        if (childrenNameFilter == null)
        {
            childrenNameFilter = new List<string>();
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            // Names must match exactly, and children not in the list are deactivated rather than
            // left as they were.
            transform.GetChild(i).gameObject.SetActive(childrenNameFilter.Contains(transform.GetChild(i).name));
        }
    }
}
