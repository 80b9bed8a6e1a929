/*
 * One test runs the built host in its own process with a scripted session and checks the printed
 * log for a delivery's token payment, its miss and its cooldown. The other builds a scene holding
 * an ad manager and an ad UI, then answers the ad prompt under changing ad-network flags while
 * recording the success, skip and error callbacks. Static flags and handlers outlive a test, so
 * the finally block restores them.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Token deliveries and rewarded video ads.</summary>
[Collection("console")]
public class DeliveryTests
{
	[Fact]
	public void DeliveryIsPaidWhenTappedMissedWhenNotAndComesBackAfterItsCooldown()
	{
		// Which visitor comes is random: only the one in the room can be tapped.
		string output = Host.Play(Host.NewSave(), "wait 64", "tap Flamingo(Clone)", "tap Mailman(Clone)", "wait 2", "screen",
			"wait 100", "tap Flamingo(Clone)", "tap Mailman(Clone)", "wait 520", "quit");

		Assert.DoesNotContain("EXCEPTION", output);
		// The visitor is random: a caught flamingo pays 1 token, and the other visitor pays 3.
		bool flamingo = output.Contains("AchievementCompletion:CatchFlamingo");
		Assert.Contains(flamingo ? "Token 1 TokenDelivery:Gift" : "Token 3 TokenDelivery:Gift", output);
		Assert.Contains("text Canvas/RoomView/TokenText: " + (flamingo ? 1 : 3), output);
		// Gone after its stay and not back within the cooldown; the next one, untapped, is missed.
		Assert.Equal(3, output.Split("host: no active object").Length - 1);
		// The miss is logged only after the last long wait, not during the earlier rounds.
		Assert.True(output.IndexOf("TokenDeliveryMissed:") > output.IndexOf("> wait 520"));
		Assert.DoesNotContain("AdContainer", output);
	}

	[Fact]
	public void RewardedVideoFallsBackToAdColonyAndSucceedsOnlyWhenWatched()
	{
		AdUI ad = null;
		Engine.RegisterScene(1, () =>
		{
			new GameObject("AdManager").AddComponent<AdManager>().useAds = true;
			ad = new GameObject("AdUI").AddComponent<AdUI>();
		});
		Application.LoadLevel(1);
		// One frame is stepped so that the new components start before the prompt is answered.
		Engine.Step();
		InAppPurchaseEventHandler.no_Ads = false;
		string results = "";
		AdManager.OnVideoAdSuccess success = () => results += "S";
		AdManager.OnVideoAdSkipped skipped = () => results += "K";
		AdManager.OnVideoAdError error = () => results += "E";
		AdManager.onVideoAdSuccess += success;
		AdManager.onVideoAdSkipped += skipped;
		AdManager.onVideoAdError += error;
		try
		{
			string output = Output.Of(() =>
			{
				// Declining triggers no callback. The yes answers then give, in order: finished,
				// skipped, failed, a fallback to AdColony that is shown, AdColony not shown, no
				// video available, and ads turned off.
				ad.Answer(false);
				ad.Answer(true);
				Advertisement.nextResult = ShowResult.Skipped;
				ad.Answer(true);
				Advertisement.nextResult = ShowResult.Failed;
				ad.Answer(true);
				Advertisement.ready = false;
				ad.Answer(true);
				AdColony.nextVideoShown = false;
				ad.Answer(true);
				AdColony.videoAvailable = false;
				Assert.False(AdManager.instance.CanIGetAds());
				ad.Answer(true);
				InAppPurchaseEventHandler.no_Ads = true;
				ad.Answer(true);
			});

			// The recorded letters are S for success, K for skipped and E for error. With ads
			// turned off, the answer still reports success.
			Assert.Equal("SKESEES", results);
			Assert.Contains("[UnityAds] ad rewardedVideoZone: Finished", output);
			Assert.Contains("[AdColony] video ADCOLONY_ZONE_ID: shown", output);
			// Only five console lines are printed across all eight answers.
			Assert.Equal(5, output.Split('\n').Length - 1);
			// Time scale is back to 1 after the ads.
			Assert.Equal(1f, Time.timeScale);
		}
		finally
		{
			AdManager.onVideoAdSuccess -= success;
			AdManager.onVideoAdSkipped -= skipped;
			AdManager.onVideoAdError -= error;
			Advertisement.ready = true;
			Advertisement.nextResult = ShowResult.Finished;
			AdColony.videoAvailable = AdColony.nextVideoShown = true;
			InAppPurchaseEventHandler.no_Ads = false;
		}
	}
}
