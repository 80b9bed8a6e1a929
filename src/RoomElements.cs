/*
 * Fades a room's child graphics in or out with a TweenSpriteFullColor on each SpriteRenderer, and
 * adds the tween component where none exists. A fade to exactly 0 deactivates the child when it
 * finishes. It also passes productivity changes to active characters beneath it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RoomElements : ChildrenActivationByName
{
    public void FadeChildrenToTargetAlpha(float duration, float targetAlpha)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;

            FadeChildToTargetAlpha(child, duration, targetAlpha);
        }
    }

    public void FadeChildrenToTargetAlpha(List<string> childrenNameFilter, float duration, float targetAlpha)
    {
        // A null filter fades nothing; otherwise only direct children whose names match exactly
        // are faded.
        if (childrenNameFilter != null)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;

                if (childrenNameFilter.Contains(child.name))
                {
                    FadeChildToTargetAlpha(child, duration, targetAlpha);
                }
            }
        }
    }
    void FadeChildToTargetAlpha(GameObject go, float duration, float targetAlpha)
    {
		// Activating first is needed because GetComponentsInChildren skips inactive objects by
		// default, and a child being faded in must be visible.
		go.SetActive (true);

        SpriteRenderer[] spriteRenderers = go.GetComponentsInChildren<SpriteRenderer>();

        TweenSpriteFullColor tween;

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            tween = spriteRenderers[i].gameObject.GetComponent<TweenSpriteFullColor>();

            if (!tween) {
                tween = spriteRenderers[i].gameObject.AddComponent<TweenSpriteFullColor>();
            }

			// EventDelegate.Set replaces earlier callbacks. Only a fade to exactly 0 sets one; any
			// other fade clears it, so a later fade-in on the same tween leaves the child on.
			if (targetAlpha == 0) 
			{
				// The callback targets the faded child go, not the renderer's own object, so the
				// first of its tweens to finish hides every sprite under it.
				EventDelegate.Set(tween.onFinished, new EventDelegate.Callback(() => go.SetActive(false)));
			}
			else
			{
				tween.onFinished.Clear();
			}

            TweenToTargetAlpha(tween, duration, targetAlpha);
        }
    }

    GameObject GetTweenTarget(GameObject go)
    {
        if (go.GetComponent<SpriteRenderer>())
        {
            return go;
        }
        else
        {
            return go.GetComponentInChildren<SpriteRenderer>().gameObject;
        }
    }

    /// <summary>
    /// The start alpha is the opposite of the target, so every fade runs its full range: target 1
    /// goes from 0 to 1, target 0 from 1 to 0, and 0.3 from 0.7. Resetting before playing restarts
    /// a tween that is mid-fade.
    /// </summary>
    void TweenToTargetAlpha(TweenSpriteFullColor tween, float duration, float targetAlpha)
    {
        tween.from = Color.white;
        tween.from.a = 1.0f - targetAlpha;

        tween.to = Color.white;
        tween.to.a = targetAlpha;

        tween.duration = duration;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

	public void OnProductivityUpdate(float productivityPercent)
	{
		// Without includeInactive, only characters on active objects are found.
		StaticCharacterAI[] characters = GetComponentsInChildren<StaticCharacterAI> ();

		foreach (StaticCharacterAI character in characters) {
			character.UpdateWorkingSpeed (productivityPercent, false);
		}
	}
}
