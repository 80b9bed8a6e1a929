/// <summary>
/// Prestige levels that play a cutscene of their own before the usual level-up; each value is the
/// level number. The meteor is sighted at 16 and shows in every later level-up but the
/// explosion's at 17.
/// </summary>
public enum CustomLevels {
	MeteorSighting = 16,
	Explosion = 17
}
