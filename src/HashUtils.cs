/*
 * Appends and checks an 8-byte integrity hash on byte arrays. CalculateHash folds the data into a
 * 64-bit value. AddHash appends it, and IsHashValid recomputes it over all but the last 8 bytes
 * and compares. RemoveHash strips those 8 bytes without checking them, so validation comes first.
 */
using UnityEngine;
using System;

public class HashUtils
 {
    /// <summary>
    /// With hasHash set, the trailing 8 bytes are excluded, so the hash can be recomputed over data
    /// that already carries one.
    /// </summary>
    public static byte[] CalculateHash(byte[] input, bool hasHash)
    {
        long hash = 693779765864729976L;
        int length = input.Length;
        if (hasHash)
            length -= 8;
        // Each full 8-byte block is read little-endian (byte 7 most significant) and mixed as hash
        // × 13 + value, with arithmetic wrapping on overflow. For 20 bytes this means two blocks,
        // then four leftover bytes.
        for (int i = 0; i < length / 8; i++)
        {
            Int64 value = 0;
            for (int j = 0; j < 8; j++)
                value = value * 256 + input[i * 8 + (7 - j)];
            hash = hash * 13 + value;
        }
        // The remaining length-mod-8 bytes are mixed one at a time, starting just after the last
        // full block.
        for (int i = 0; i < (length & 7); i++)
            hash = hash * 13 + input[(length / 8 * 8) + i];
        // Byte order follows the machine's BitConverter, and IsHashValid reads it back the same
        // way.
        return BitConverter.GetBytes(hash);
    }

    public static byte[] AddHash(byte[] data)
    {
        // Null or empty input returns null instead of a hash.
        if (data == null || data.Length == 0)
            return null;
        byte[] hash = CalculateHash(data, false);
        byte[] result = new byte[data.Length + hash.Length];
        Buffer.BlockCopy(data, 0, result, 0, data.Length);
        Buffer.BlockCopy(hash, 0, result, data.Length, hash.Length);
        return result;
    }

    public static bool IsHashValid(byte[] data)
    {
        if (data == null)
            return false;
        int hashLength = 8;
        // Arrays of 8 bytes or fewer are rejected, so the payload must hold at least one byte.
        if (data.Length <= hashLength)
            return false;
        Int64 receivedHash = BitConverter.ToInt64(data, data.Length - hashLength);
        Int64 actualHash = BitConverter.ToInt64(CalculateHash(data, true), 0);
        return actualHash == receivedHash;
    }

    public static byte[] RemoveHash(byte[] data)
    {
        if (data == null)
            return null;
        int hashLength = 8;
        if (data.Length <= hashLength)
            return null; 
        byte[] cleanData = new byte[data.Length - hashLength];
        Buffer.BlockCopy(data, 0, cleanData, 0, cleanData.Length);
        return cleanData;
    }
}
