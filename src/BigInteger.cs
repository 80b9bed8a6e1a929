using System;
using System.Globalization;

/// <summary>
/// Whole number of any size for coins and costs. The default value is zero, so fresh arrays and
/// fields need no setup. Saves and game data store it through BinaryFormatter.
/// </summary>
[Serializable]
public struct BigInteger : IEquatable<BigInteger> {
	/// <summary>
	/// Units after T; a value with 16 to 18 digits shows as aa, the next group as ab, then up to zz.
	/// </summary>
	private static readonly string[] namedUnits = { "", "K", "M", "B", "T" };

	private System.Numerics.BigInteger value;

	public BigInteger(long number) {
		value = number;
	}

	/// <summary>
	/// Reads plain decimal digits with an optional leading minus sign; anything else throws
	/// FormatException.
	/// </summary>
	public BigInteger(string digits) {
		value = System.Numerics.BigInteger.Parse(digits, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
	}

	private BigInteger(System.Numerics.BigInteger number) {
		value = number;
	}

	public static implicit operator BigInteger(long number) {
		return new BigInteger(number);
	}

	public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
	public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
	public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
	/// <summary>
	/// Truncates toward zero, so -7 / 2 is -3. Dividing by zero throws DivideByZeroException.
	/// </summary>
	public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
	/// <summary>
	/// Takes the sign of the dividend, so -7 % 2 is -1.
	/// </summary>
	public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a.value % b.value); }
	public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }

	public static bool operator ==(BigInteger a, BigInteger b) { return a.value == b.value; }
	public static bool operator !=(BigInteger a, BigInteger b) { return a.value != b.value; }
	public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
	public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
	public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
	public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

	public bool Equals(BigInteger other) {
		return value == other.value;
	}

	public override bool Equals(object obj) {
		return obj is BigInteger && Equals((BigInteger)obj);
	}

	public override int GetHashCode() {
		return value.GetHashCode();
	}

	/// <summary>
	/// Min is applied last, so min wins when min is above max.
	/// </summary>
	public static BigInteger Clamp(BigInteger number, BigInteger min, BigInteger max) {
		if (max < number) {
			number = max;
		}
		if (number < min) {
			number = min;
		}
		return number;
	}

	public static BigInteger Abs(BigInteger number) {
		return new BigInteger(System.Numerics.BigInteger.Abs(number.value));
	}

	/// <summary>
	/// Throws OverflowException when the number does not fit in an int.
	/// </summary>
	public static int ToInt32(BigInteger number) {
		return (int)number.value;
	}

	/// <summary>
	/// Plain decimal digits with a leading minus sign when negative, e.g. "-12345"; the string
	/// constructor reads it back.
	/// </summary>
	public override string ToString() {
		return value.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Short form for the UI: below 1000 the plain number, above it three significant digits cut
	/// (not rounded) to the thousands group, with trailing zeros dropped, and the group's unit.
	/// Examples: 999 is "999", 1500 is "1.5K", 12345 is "12.3K", 999999 is "999K", 2 * 10^15 is
	/// "2aa".
	/// </summary>
	public string ToStringFormatted() {
		string digits = System.Numerics.BigInteger.Abs(value).ToString(CultureInfo.InvariantCulture);
		int group = GetUnitGroup(digits);
		string sign = value.Sign < 0 ? "-" : "";
		if (group == 0) {
			return sign + digits;
		}

		int integerLength = digits.Length - group * 3;
		string integerPart = digits.Substring(0, integerLength);
		string fractionPart = integerLength < 3 ? digits.Substring(integerLength, 3 - integerLength).TrimEnd('0') : "";
		if (fractionPart.Length > 0) {
			integerPart += "." + fractionPart;
		}
		return sign + integerPart + GetUnitName(group);
	}

	/// <summary>
	/// Only the unit of ToStringFormatted, e.g. "K" for 1500 and "" below 1000, so two values with
	/// the same unit are in the same thousands group.
	/// </summary>
	public string ToStringFormattedUnitPart() {
		return GetUnitName(GetUnitGroup(System.Numerics.BigInteger.Abs(value).ToString(CultureInfo.InvariantCulture)));
	}

	/// <summary>
	/// Number of whole thousands groups above the first, capped at the last unit zz; past that the
	/// integer part simply grows.
	/// </summary>
	private static int GetUnitGroup(string digits) {
		int lastGroup = namedUnits.Length - 1 + 26 * 26;
		return Math.Min((digits.Length - 1) / 3, lastGroup);
	}

	private static string GetUnitName(int group) {
		if (group < namedUnits.Length) {
			return namedUnits[group];
		}

		int letterIndex = group - namedUnits.Length;
		return new string(new char[] { (char)('a' + letterIndex / 26), (char)('a' + letterIndex % 26) });
	}
}
