/*
 * Exposes the number of direct children and of all descendants of this transform, recomputed every
 * frame for viewing in the inspector.
 */
using UnityEngine;

public class ChildCount : MonoBehaviour 
{
	public int childCount;
	public int allChildCount;

	// Update is called once per frame
	void Update () 
	{
		childCount = transform.childCount;
		allChildCount = GetAllChildCount(transform);
	}

	/// <summary>
	/// Counts descendants recursively, with each level adding its direct children plus their
	/// subtrees. Example: two children, one of them with three children, gives 3 + 2 = 5.
	/// </summary>
	int GetAllChildCount(Transform parent)
	{
		int count = 0;

		for (int i = 0; i < parent.childCount; i++) 
		{
			count += GetAllChildCount(parent.GetChild(i));
		}

		count += parent.childCount;
		return count;
	}
}
