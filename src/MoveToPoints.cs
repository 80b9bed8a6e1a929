/*
 * Walks its object along a list of waypoints, one leg at a time, in Update. When a leg is reached,
 * it stops, then either fires onFinished (end of a Once path) or waits waypointWaitTime and starts
 * the next leg. Once, Loop and PingPong differ only in how the next index is chosen. It also sets
 * an animator's IsMoving flag and flips the object's x scale to face the current leg.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveToPoints : MonoBehaviour {
	public enum Type{
		Once,
		Loop,
		PingPong
	}

	public Type movementType;
	public float moveSpeed;
	public float waypointWaitTime;
	public List<Vector3> waypointPositions;
	/// <summary>
	/// Executed when a Once path reaches its last point, or when movement starts with fewer than
	/// two waypoints.
	/// </summary>
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private Transform cachedTransform;
	private int currentWaypointIndex;
	private bool canMove;
	private bool isCyclingWaypointsForward;
	private Animator animatorController;

	void Awake(){
		cachedTransform = transform;
		// Replaces any inspector-set list with an empty one, so waypoints come only from
		// SetWaypoints or MoveToPoint.
		waypointPositions = new List<Vector3>();
		animatorController = GetComponentInChildren<Animator>();
	}

	public void SetWaypoints(List<Vector3> inputWaypoints){
		waypointPositions.Clear();
		inputWaypoints.ForEach(wpp => waypointPositions.Add(wpp));
	}

	/// <summary>
	/// Builds a two-point Once path from the current position. ResetToBeginning snaps the object to
	/// that same position, so there is no jump.
	/// </summary>
	public void MoveToPoint(Vector3 destinationPosition){
		List<Vector3> inputWaypoints = new List<Vector3>();
		inputWaypoints.Add(transform.position);
		inputWaypoints.Add(destinationPosition);

		SetWaypoints(inputWaypoints);
		movementType = Type.Once;
		ResetToBeginning();
		StartMoving();
	}

	public void ResetToBeginning(){
		if(0 < waypointPositions.Count){
			cachedTransform.position = waypointPositions[0];
			currentWaypointIndex = 0;
		}
	}

	void Update () {
		if(canMove){
			Vector3 nextPosition = GetNextPosition();
			cachedTransform.position = Vector3.MoveTowards(cachedTransform.position, nextPosition, Time.deltaTime * moveSpeed);

			// Exact equality works because MoveTowards returns the target itself once it is within
			// one step.
			if (cachedTransform.position == nextPosition) {
				OnNextWaypointReached();
			}
		}
	}

	private Vector3 GetPreviousPosition(){
		return waypointPositions[currentWaypointIndex];
	}

	private Vector3 GetNextPosition(){
		return waypointPositions[GetNextWaypointIndex()];
	}

	/// <summary>
	/// Once just adds 1 and relies on OnNextWaypointReached to stop at the end. Loop wraps from the
	/// last index to 0. Example for PingPong with 3 points: index 2 turns the direction backward
	/// and returns 1; index 0 turns it forward.
	/// </summary>
	private int GetNextWaypointIndex(){
		if(movementType == Type.Once){
			return currentWaypointIndex + 1;
		}
		else if(movementType == Type.Loop){
			return currentWaypointIndex == waypointPositions.Count - 1 ? 0 : currentWaypointIndex + 1;
		}
		else{ // PingPong
			if(currentWaypointIndex == waypointPositions.Count - 1){
				isCyclingWaypointsForward = false;
			}
			else if(currentWaypointIndex == 0){
				isCyclingWaypointsForward = true;
			}
			return currentWaypointIndex + (isCyclingWaypointsForward ? 1 : -1);
		}
	}

	/// <summary>
	/// The index advances before the finish check, so reaching the final point of a Once path fires
	/// onFinished instead of waiting.
	/// </summary>
	private void OnNextWaypointReached(){
		currentWaypointIndex = GetNextWaypointIndex();
		StopMoving();

		if(movementType == Type.Once && currentWaypointIndex == waypointPositions.Count - 1){
			OnFinished();
		}
		else{
			StartCoroutine(ContinueDelayed());
		}
	}

	private IEnumerator ContinueDelayed(){
		yield return new WaitForSeconds(waypointWaitTime);
		UpdateDirection();
		StartMoving();
	}

	/// <summary>
	/// Also cancels a pending ContinueDelayed, so a stopped walker does not restart.
	/// </summary>
	public void Stop(){
		StopAllCoroutines();
		StopMoving();
	}

	private void StopMoving(){
		canMove = false;
		if(animatorController){
			animatorController.SetBool("IsMoving", false);
		}
	}

	/// <summary>
	/// A leg heading left sets x scale to -1, otherwise scale is reset to one. Nothing changes when
	/// there is no animator.
	/// </summary>
	private void UpdateDirection(){
		if(animatorController){
			if (IsFacingLeft()) {
				transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			else {
				transform.localScale = Vector3.one;
			}
		}
	}
	private bool IsFacingLeft(){
		return (GetNextPosition() - GetPreviousPosition()).x < 0;
	}

	private void StartMoving(){
		if(waypointPositions.Count < 2){
			OnFinished();
		}

		canMove = true;
		UpdateDirection();
		if (animatorController) {
			animatorController.SetBool("IsMoving", true);
		}
	}

	private void OnFinished(){
		EventDelegate.Execute(onFinished);
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		waypointPositions.ForEach(wpp => Gizmos.DrawCube(wpp, Vector3.one/4f));
	}
}
