/*
 * Checks BigInteger arithmetic, comparisons with ints, clamping and unit formatting, GeneralData's
 * parsing of a decimal point under another locale, and HashUtilsTest's self-check, all by direct
 * calls with no scene.
 */
using UnityEngine;
using Xunit;

/// <summary>BigInteger, GeneralData and HashUtils rules, called directly where no scene is needed.</summary>
[Collection("console")]
public class RuleTests
{
	[Fact]
	public void BigIntegerArithmeticAndComparisonsWithInts()
	{
		// Thirty digits, beyond the range of long, must round-trip through ToString and the string
		// constructor.
		BigInteger big = new BigInteger("123456789012345678901234567890");
		Assert.Equal("123456789012345678901234567890", big.ToString());
		Assert.Equal(big, new BigInteger(big.ToString()));
		Assert.Equal("246913578024691357802469135780", (big + big).ToString());
		Assert.Equal(new BigInteger(0), big - big);
		// 22 / 3 truncates to 7 and 22 % 3 is 1, so 7 + 1 × 3 = 10.
		Assert.Equal(new BigInteger(10), new BigInteger(22) / 3 + new BigInteger(22) % 3 * 3);
		Assert.Equal(new BigInteger(-5), -new BigInteger(5));
		Assert.Equal(new BigInteger(5), BigInteger.Abs(-5));
		Assert.True(big > 0 && new BigInteger(-1) < 0 && new BigInteger(3) >= 3 && new BigInteger(3) <= 3);
		Assert.Equal(new BigInteger(10), BigInteger.Clamp(new BigInteger(99), 1, 10));
		Assert.Equal(new BigInteger(1), BigInteger.Clamp(new BigInteger(-4), 1, 10));
		Assert.Equal(42, BigInteger.ToInt32(new BigInteger(42)));
		Assert.Equal(new BigInteger(0), default(BigInteger));
	}

	[Fact]
	public void BigIntegerFormatsWithItsUnit()
	{
		Assert.Equal("999", new BigInteger(999).ToStringFormatted());
		Assert.Equal("", new BigInteger(999).ToStringFormattedUnitPart());
		Assert.Equal("1.5K", new BigInteger(1500).ToStringFormatted());
		Assert.Equal("K", new BigInteger(1500).ToStringFormattedUnitPart());
		Assert.Equal("12.3M", new BigInteger(12345678).ToStringFormatted());
		// Two million and 999 million share a unit part, while 999999 and 1000000 fall on either
		// side of a unit boundary.
		Assert.Equal(new BigInteger(2000000).ToStringFormattedUnitPart(), new BigInteger(999000000).ToStringFormattedUnitPart());
		Assert.NotEqual(new BigInteger(999999).ToStringFormattedUnitPart(), new BigInteger(1000000).ToStringFormattedUnitPart());
	}

	[Fact]
	public void GeneralDataReadsADecimalPointUnderADecimalCommaLocale()
	{
		// The culture is restored in finally so that a failing assert can't leave later tests on
		// this thread under de-DE, where a comma is the decimal separator.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { Assert.Equal(2.5f, new GeneralData { data = { ["OfflineCoinCapInHours"] = "2.5" } }.OfflineCoinCapInHours); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void HashUtilsTestRunLogsNoError()
	{
		Assert.DoesNotContain("ERROR", Output.Of(HashUtilsTest.Run));
	}
}
