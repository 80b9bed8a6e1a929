/// <summary>
/// The sprite sorting layers, back to front; each member's name is the layer's name.
/// </summary>
public enum SortingLayer {
	Background,
	MidgroundCharacters,
	ForegroundCharacters,
	ForegroundOverlay
}
