/*
 * Opens the child Animator's panel while the game view is PRESTIGE and closes it in any other
 * view, on each view change.
 */
using UnityEngine;

public class PrestigeStatusPanel : MonoBehaviour
{
	private Animator animator;

	void Start()
	{
		animator = GetComponentInChildren<Animator>();
		GameController.onGameViewChanged += OnGameViewChanged;
	}

	void OnDestroy()
	{
		GameController.onGameViewChanged -= OnGameViewChanged;
	}

	void OnGameViewChanged()
	{
		if(GameController.gameViewType == GameViewType.PRESTIGE)
		{
			animator.SetBool("IsOpen", true);
		}
		else {
			animator.SetBool("IsOpen", false);
		}
	}
}
