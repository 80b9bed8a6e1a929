/*
 * Drives a token-delivery character through a room as a small state machine. StartInRoom sets the
 * room and walks to the nearest waypoint. Each move finished by MoveToPoints calls
 * OnBehaviourFinished, which picks the next step: an optional first target, then weighted random
 * idling or waypoint moves. Leave starts a two-stage exit, first to the waypoint nearest the start
 * and then to the start point, after which TokenDeliveryGFX.OnLeft is called. A looping presence
 * sound starts in Start and stops on leaving or disable; for the mailman type it also stops when
 * tokens are collected or its entry walk ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TokenDeliveryAI : MonoBehaviour {
	public enum State {
		IDLE = 0,
		ENTERING = 1,
		RANDOMMOVE = 2,

		LEAVING_HOUSE = 11,
		LEAVING_AREA = 12
	}
	[System.Serializable]
	public class BehaviourWeight {
		public State behaviour;
		public float weight;
	}

	public List<BehaviourWeight> behaviourWeights;
	public TokenDeliveryData.DeliveryType deliveryType;
	public Transform firstTargetTransform;

	public AudioClip[] idleAudioClips;

	public AudioClip tappedOnSound;

	public AudioClip presenceLoopSound;
	private AudioSource presenceLoopAS;

	public float waitTime = 1f;

	private MoveToPoints moveToPoints;
	private Animator animatorController;
	private TokenDeliveryRoomGFX room;
	private State state;

	// Updated internally
	private Vector3 startingPosition;
	private int startingOrderInLayer;

	private void Awake() {
		moveToPoints = GetComponent<MoveToPoints>();
		animatorController = GetComponentInChildren<Animator>();
		// Each completed move comes back through OnBehaviourFinished, which is what advances the
		// state machine.
		moveToPoints.onFinished.Add(new EventDelegate(OnBehaviourFinished));
	}

	private void Start() {
		startingPosition = transform.position;
		startingOrderInLayer = GetComponentInChildren<SpriteRenderer>().sortingOrder;

		if (firstTargetTransform) {
			// Detached so its world position no longer follows this character as it moves.
			firstTargetTransform.SetParent(null);
		}

		if (animatorController) {
			animatorController.SetFloat("ChipsCount", 1f);
		}

		presenceLoopAS = AudioManager.PlayStoppableSound(presenceLoopSound);
	}

	public void StartInRoom(TokenDeliveryRoomGFX starterRoom) {
		this.room = starterRoom;
		this.transform.SetParent(starterRoom.transform, true);

		state = State.ENTERING;
		moveToPoints.MoveToPoint(room.GetNearestWaypoint(transform.position));
	}

	private void StopAI() {
		// Stopping coroutines keeps a pending DoIdle from starting another action after the stop.
		StopAllCoroutines();
		moveToPoints.Stop();
		state = State.IDLE;
	}

	private void StartNextAction() {
		state = GetNextBehaviour();

		switch (state) {
			case State.IDLE:
				StartCoroutine(DoIdle());
				break;
			case State.RANDOMMOVE:
				MoveToRandomWaypoint();
				break;
		}
	}

	private State GetNextBehaviour() {
		// Weighted pick: with IDLE weighted 1 and RANDOMMOVE 3, the total is 4, and r of 2.5
		// passes the first running sum of 1 and falls under 4, giving RANDOMMOVE. If r reaches the
		// total, which the float overload of Random.Range allows, or the list is empty, IDLE is
		// returned.
		float w = behaviourWeights.Sum(bw => bw.weight);
		float r = UnityEngine.Random.Range(0, w);

		float seenW = 0;
		for (int weightIndex = 0; weightIndex < behaviourWeights.Count; weightIndex++) {
			seenW += behaviourWeights[weightIndex].weight;
			if (r < seenW) {
				return behaviourWeights[weightIndex].behaviour;
			}
		}
		return State.IDLE;
	}

	private IEnumerator DoIdle() {
		if (idleAudioClips.Length > 0) {
			AudioClip audioClip = idleAudioClips[UnityEngine.Random.Range(0, idleAudioClips.Length)];
			AudioManager.PlayClip(audioClip);
		}
		yield return new WaitForSeconds(waitTime);
		StartNextAction();
	}

	private void MoveToRandomWaypoint() {
		moveToPoints.MoveToPoint(room.GetRandomWaypoint());
	}

	public void OnBehaviourFinished() {
		if (state == State.LEAVING_HOUSE) {
			MoveToBackground();
			state = State.LEAVING_AREA;
			moveToPoints.MoveToPoint(startingPosition);
		} else if (state == State.LEAVING_AREA) {
			AudioManager.StopStoppableSound(presenceLoopAS);
			GetComponent<TokenDeliveryGFX>().OnLeft();
		} else {
			if (state == State.ENTERING) {
				MoveToForeground();
			}

			if (firstTargetTransform) {
				// The target's position is read before its object is destroyed, so the next
				// finished move falls through to random behaviour.
				moveToPoints.MoveToPoint(firstTargetTransform.position);
				Destroy(firstTargetTransform.gameObject);
			} else {
				StartNextAction();
				state = State.IDLE;

				if (deliveryType == TokenDeliveryData.DeliveryType.MAILMAN) {
					if (presenceLoopAS) {
						AudioManager.StopStoppableSound(presenceLoopAS);
						presenceLoopAS = null;
					}
				}
			}
		}
	}

	private void MoveToForeground() {
		SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		spriteRenderer.sortingLayerName = System.Enum.GetName(typeof(SortingLayer), SortingLayer.ForegroundOverlay);
		// A high order within the foreground layer; MoveToBackground restores the order saved in
		// Start.
		spriteRenderer.sortingOrder = 1000;
	}

	private void MoveToBackground() {
		SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		spriteRenderer.sortingLayerName = System.Enum.GetName(typeof(SortingLayer), SortingLayer.Background);
		spriteRenderer.sortingOrder = startingOrderInLayer;
	}

	public void OnTokenCollected() {
		if (animatorController) {
			animatorController.SetFloat("ChipsCount", 0f);
		}

		if (deliveryType == TokenDeliveryData.DeliveryType.MAILMAN) {
			if (presenceLoopAS) {
				AudioManager.StopStoppableSound(presenceLoopAS);
				presenceLoopAS = null;
			}
		}
	}

	public void OnTappedOn() {
		if (animatorController) {
			animatorController.SetTrigger("OnTokenCollected");
		}

		AudioManager.PlayClip(tappedOnSound);
	}

	public void Leave() {
		// Repeated calls while already leaving are ignored, so the speeds are not doubled again.
		if ((state != State.LEAVING_HOUSE) && (state != State.LEAVING_AREA)) {
			StopAI();
		
			state = State.LEAVING_HOUSE;
			animatorController.speed *= 2;
			moveToPoints.moveSpeed *= 2;
			moveToPoints.MoveToPoint(room.GetNearestWaypoint(startingPosition));
		}
	}

	private void OnDisable() {
		AudioManager.StopStoppableSound(presenceLoopAS);
	}
}
