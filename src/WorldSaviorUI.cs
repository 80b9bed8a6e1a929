/*
 * One second after start, shows the replay-success text only if the game restarted on load at
 * playthrough index 2.
 */
using System.Collections;
using UnityEngine;

public class WorldSaviorUI : MonoBehaviour
{
	public GameObject replaySuccessText;
	// Use this for initialization
	void Start()
	{
		StartCoroutine(ShowReplaySuccessTextDelayed());
	}

	IEnumerator ShowReplaySuccessTextDelayed()
	{
		yield return new WaitForSeconds(1);
		replaySuccessText.SetActive(GameState.instance.didRestartGameOnLoad && GameState.instance.globalState.currentPlayThroughIndex == 2);
	}
}
