/*
 * Cycles a Text through random tooltips for as long as the object runs. Start copies the tooltips
 * into a working list, then a coroutine picks one every tooltipChangeTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenTooltips : MonoBehaviour
{
	public string[] tooltips;
	public string[] iOSOnlyToolTips;

	public float tooltipChangeTime;

	private Text tooltipText;
	private List<string> availableTooltips;

	void Awake()
	{
		tooltipText = GetComponent<Text>();
	}

	void Start()
	{
		SetupAvailableTooltips();

		StartCoroutine(CycleRandomTooltips());
	}

	void SetupAvailableTooltips()
	{
		availableTooltips = new List<string>();
		availableTooltips.AddRange(tooltips);
	}

	IEnumerator CycleRandomTooltips()
	{
		 while(true)
		 {
			ShowRandomToolTip();
			yield return new WaitForSeconds(tooltipChangeTime);
		 }
	}

	void ShowRandomToolTip()
	{
		// The int overload excludes its upper bound, giving indexes 0 to Count-1, and the same
		// tooltip can repeat.
		tooltipText.text = availableTooltips[Random.Range(0, availableTooltips.Count)];
	}
}
