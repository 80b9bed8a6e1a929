/*
 * Button handlers that report game completion: true for rate, false for quit.
 */
using UnityEngine;

public class GameOverScreenUI : MonoBehaviour
{
	public void OnRateButtonPressed()
	{
		GameController.OnGameCompleted(true);
	}

	public void OnQuitButtonPressed()
	{
		GameController.OnGameCompleted(false);
	}
}
