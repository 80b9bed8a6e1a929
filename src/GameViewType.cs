/// <summary>
/// The game's views; ROOM is the default and so the view at start.
/// </summary>
public enum GameViewType {
	ROOM,
	GAMBLING,
	PRESTIGE,
	COMMON
}
