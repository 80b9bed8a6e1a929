/// <summary>
/// Prestige levels that play a cutscene of their own before the usual level-up; each value is the
/// level number. Level 17 is the explosion.
/// </summary>
public enum CustomLevels {
	MeteorSighting = 15,
	Explosion = 17
}
