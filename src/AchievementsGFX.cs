using System.Collections.Generic;

/// <summary>
/// The trophies in the world, one child each, named after its achievement; a trophy shows once a
/// level of its achievement is claimed.
/// </summary>
public class AchievementsGFX : ChildrenActivationByName {
	public void SetActiveGFXs(List<string> claimedAchievementNames) {
		SetActiveChildren(claimedAchievementNames);
	}
}
