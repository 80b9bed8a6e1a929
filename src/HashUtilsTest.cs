/*
 * Round-trips a string through HashUtils, logging an error if the appended hash fails validation
 * or the stripped data no longer matches the original text.
 */
using UnityEngine;

public class HashUtilsTest 
{
	public static void Run()
	{
		string str = "miami daytrading startup's gonna save the world";
		// The raw UTF-16 chars, two bytes each, are copied into the byte buffer.
		byte[] data = new byte[str.Length*2];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, data, 0, data.Length);
		byte[] dataWithHash = HashUtils.AddHash(data);

		bool ok = HashUtils.IsHashValid(dataWithHash);
		if (!ok)
		{
			Debug.LogError("HashUtils.IsHashValid failed");
		}

		byte[] dataWithoutHash = HashUtils.RemoveHash(dataWithHash);
		// Halving the byte count turns the stripped payload back into chars.
		char[] outputChars = new char[dataWithoutHash.Length/2];
		System.Buffer.BlockCopy(dataWithoutHash, 0, outputChars, 0, dataWithoutHash.Length);
		string outputStr = new string(outputChars);

		if (str != outputStr)
		{
			Debug.LogError("HashUtils.RemoveHash failed");
		}
	}
}
