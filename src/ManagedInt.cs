/// <summary>
/// Holds an int behind Get and Set, so the balance it stores is reached only through these two
/// calls.
/// </summary>
public class ManagedInt {
	private int value;

	public int Get() {
		return value;
	}

	public void Set(int newValue) {
		value = newValue;
	}
}
