// Stand-in for NGUI's UITweener: a tween run by its own Update on the frame loop, moving a factor between 0 and 1.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float factor;
	private float direction = 1f;
	private bool started;
	private float lastTime;

	public float tweenFactor { get { return factor; } }

	/// <summary>Restarts the clock, so time spent disabled does not count.</summary>
	protected void OnEnable()
	{
		started = false;
	}

	/// <summary>
	/// Tweens run on unscaled time, so they keep moving while Time.timeScale is 0. A Once tween that
	/// reaches its end samples it, disables itself, then runs onFinished.
	/// </summary>
	protected void Update()
	{
		float now = Time.realtimeSinceStartup;
		if (!started)
		{
			started = true;
			lastTime = now;
		}
		factor += direction * (duration > 0f ? (now - lastTime) / duration : 1f);
		lastTime = now;

		if (style == Style.Loop)
		{
			if (factor > 1f || factor < 0f)
				factor -= (float)System.Math.Floor(factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f || factor < 0f)
			{
				factor = factor > 1f ? 2f - factor : -factor;
				direction = -direction;
			}
		}
		else if (direction > 0f ? factor >= 1f : factor <= 0f)
		{
			factor = Mathf.Clamp(factor, 0f, 1f);
			Sample(factor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		factor = Mathf.Clamp(factor, 0f, 1f);
		Sample(factor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(factor, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Plays from 0 towards 1 on the following frames.</summary>
	public void PlayForward()
	{
		direction = 1f;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction and shows it.</summary>
	public void ResetToBeginning()
	{
		started = false;
		factor = direction < 0f ? 1f : 0f;
		Sample(factor, false);
	}

	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }

	/// <summary>Finds or adds a T on the object and starts it as a forward Once tween of the given duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.style = Style.Once;
		comp.duration = duration;
		comp.factor = 0f;
		comp.direction = 1f;
		comp.started = false;
		comp.enabled = true;
		return comp;
	}
}
