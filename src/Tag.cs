/// <summary>
/// GameObject tags; each member's name is the tag.
/// </summary>
public enum Tag {
	BossComputer
}
