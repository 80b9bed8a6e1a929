/*
 * Pops a room's level-up marker: it grows to a target scale, holds for waitTime, then shrinks to
 * zero and deactivates. A level-up while it is showing raises the target and sets a flag, and the
 * hold or shrink loop reads that flag to restart the grow.
 */
using System.Collections;
using UnityEngine;

public class RoomLevelUpUIEffect : MonoBehaviour
{
	public int roomId;
	public float scaleTime;
	public float waitTime;

	public Vector3 defaultScale;

	private Vector3 targetScale;
	private bool continueEffect = false;

	public void OnLevelUp()
	{
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			targetScale = defaultScale;
			StartCoroutine(ScaleUpToTargetScale());
		}
		else
		{
			// Caps growth: with default (1,1,1) the targets go 1.1, 1.21, 1.331, then stop,
			// because 1.331 squared times 3 exceeds 4.5.
			if(targetScale.sqrMagnitude < (defaultScale.sqrMagnitude * 1.5f))
			{
				targetScale *= 1.1f;
			}
			continueEffect = true;
		}
	}

	IEnumerator ScaleUpToTargetScale()
	{
		float progressTime = 0;
		Vector3 startingScale = transform.localScale;

		while(transform.localScale != targetScale)
		{
			yield return null;

			progressTime += Time.deltaTime;
			// Lerp clamps t at 1, so the scale lands exactly on targetScale and the loop ends
			// after scaleTime.
			transform.localScale = Vector3.Lerp(startingScale, targetScale, progressTime / scaleTime);
		}

		progressTime = 0;

		while(progressTime < waitTime)
		{
			yield return null;

			progressTime += Time.deltaTime;
			if(continueEffect)
			{
				continueEffect = false;
				StartCoroutine(ScaleUpToTargetScale());
				yield break;
			}
		}

		progressTime = 0;
		// The shrink aims at zero without touching targetScale, so a level-up during it still has
		// a size to grow back to.
		startingScale = transform.localScale;

		while(Vector3.zero != transform.localScale)
		{
			yield return null;

			progressTime += Time.deltaTime;
			if(continueEffect)
			{
				continueEffect = false;
				StartCoroutine(ScaleUpToTargetScale());
				yield break;
			}

			transform.localScale = Vector3.Lerp(startingScale, Vector3.zero, progressTime / scaleTime);
		}

		gameObject.SetActive(false);
	}
}
