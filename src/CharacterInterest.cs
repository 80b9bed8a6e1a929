/*
 * Marks a spot characters can interact with: the interaction pivot defaults to the object itself,
 * and the editor draws a blue sphere there.
 */
using UnityEngine;

public class CharacterInterest : MonoBehaviour {
	public Transform interactionPivot;
	public bool overrideSortingLayer;
	public SortingLayer sortingLayer;

	void Awake(){
		if(!interactionPivot){
			interactionPivot = transform;
		}
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		if(interactionPivot){
			Gizmos.DrawWireSphere(interactionPivot.position, 0.3f);
		}
		else{
			Gizmos.DrawWireSphere(transform.position, 0.3f);
		}
	}
}
