/*
 * Shows prestige cost progress as an image fill. When an upgrade becomes available, it starts a
 * scale pulse and a sound, and in the gambling or common view it also plays a fireworks effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigeButton : MonoBehaviour
{
	public Image costProgressImage;
	public TweenScale tweenScale;

	public GameObject prestigeFireworksPsPrefab;

	private AudioClipPlayer audioPlayer;
	private bool isPlayingSFX;

	void Awake()
	{
		audioPlayer = GetComponent<AudioClipPlayer>();
	}

	public void UpdateCostProgress(float progress)
	{
		costProgressImage.fillAmount = progress;
	}

	public void SetUpgradeAvailability(bool canUpgrade)
	{
		if(tweenScale.enabled != canUpgrade)
		{
			tweenScale.enabled = canUpgrade;

			if(canUpgrade)
			{
				tweenScale.PlayForward();
			}
		}

		// isPlayingSFX makes the sound and fireworks fire once per switch to available rather than
		// on every call, and it resets when availability goes false.
		if(canUpgrade && !isPlayingSFX && audioPlayer)
		{
			audioPlayer.PlayClip();
			isPlayingSFX = true;

			if(GameController.gameViewType == GameViewType.GAMBLING || GameController.gameViewType == GameViewType.COMMON)
			{
				PlayFireworksEffect();
			}
		}

		if(!canUpgrade && audioPlayer)
		{
			audioPlayer.StopClip();
			isPlayingSFX = false;
		}
	}

	void PlayFireworksEffect()
	{
		ParticleSystem ps = ParticleSystemUtils.InstantiateEffectUnder(prestigeFireworksPsPrefab, transform.parent, false);
		ps.transform.position = Utils.GetWorldPositionOfCanvasElement(gameObject);
	}
}
