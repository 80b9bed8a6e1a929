/*
 * Animates a productivity slider whenever its value changes. A rise below maximum replays the fill
 * bar's tweens. Reaching maximum recolors the bar and plays a scale tween, and the position tween
 * runs only while the bar is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomProductivityBar : MonoBehaviour 
{
	public Image fillBar;
	public Color filledColor;

	Slider slider;
	float previousValue;

	TweenPosition tweenPosition;
	TweenScale tweenScale;
	UITweener[] fillBarTweeners;
	
	void Awake()
	{
		slider = GetComponent<Slider> ();
		tweenPosition = GetComponent<TweenPosition> ();
		tweenScale = GetComponent<TweenScale> ();
		fillBarTweeners = fillBar.GetComponents<UITweener> ();
	}

	void Start()
	{
		previousValue = slider.value;

		slider.onValueChanged.AddListener ((float a) => UpdateBar ());
	}

	public void UpdateBar()
	{
		tweenPosition.enabled = isSliderValueAtMaximum();

		if(isSliderValueAtMaximum())
		{
			PlayAtMaximumAnimation();
		}
		else
		{
			// Dropping below maximum resets the fill color; a decrease gets no animation because
			// previousValue must be lower than the new value.
			fillBar.color = Color.white;

			if(previousValue < slider.value)
			{
				PlayValueIncreaseAnimation();
			}
		}

		previousValue = slider.value;
	}

	bool isSliderValueAtMaximum()
	{
		// Approximately is used because a float slider value may not equal maxValue exactly.
		return Mathf.Approximately(slider.value, slider.maxValue);
	}

	void PlayValueIncreaseAnimation()
	{
		for (int i = 0; i < fillBarTweeners.Length; i++)
		{
			fillBarTweeners[i].ResetToBeginning();
			fillBarTweeners[i].PlayForward();
		}
	}
	
	void PlayAtMaximumAnimation()
	{
		// The fill tweens are disabled so they stop while the scale tween plays.
		for (int i = 0; i < fillBarTweeners.Length; i++)
		{
			fillBarTweeners[i].enabled = false;
		}
		
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		fillBar.color = filledColor;
	}
}
