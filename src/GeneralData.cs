/*
 * Wraps a string-to-string settings dictionary that holds both numbers and texts. Typed properties
 * read fixed keys and parse the stored string on every access, so nothing is cached. A missing key
 * throws KeyNotFoundException, and a malformed number throws FormatException. ContainsKey and
 * TryGetValue let callers probe optional keys without throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[Serializable]
public class GeneralData
{
	private const string TOKENDELIVERY_INITIAL_COOLDOWN = "TokenDeliveryInitialCooldown";
    private const string NO_TOKENDELIVERY_AD_UNTIL_PRESTIGE_LEVEL = "NoTokenDeliveryAdUntilPrestigeLevel";

	private const string POSITIVE_PROD_BOOST_NAME = "PosProdBoostName";
	private const string PROD_REWARD_BOOST_NAME = "ProdRewardBoostName";
	private const string FIX_COIN_BOOST_NAME = "FixCoinBoostName";

	private const string ROOM0DEFAULTCHARACTER = "Room0DefaultCharacter";
	private const string ROOM1DEFAULTCHARACTER = "Room1DefaultCharacter";
	private const string ROOM2DEFAULTCHARACTER = "Room2DefaultCharacter";
	private const string ROOM3DEFAULTCHARACTER = "Room3DefaultCharacter";
    
    private const string OFFLINECOINCAPINHOURS = "OfflineCoinCapInHours";

    private const string OFFLINECOINNOTIFTITLE = "OfflineCoinNotifTitle";
    private const string OFFLINECOINNOTIFMESSAGE = "OfflineCoinNotifMessage";
    private const string OFFLINECOINNOTIFNOTSYNCEDTITLE = "OfflineCoinNotifNotSyncedTitle";
    private const string OFFLINECOINNOTIFNOTSYNCEDMESSAGE = "OfflineCoinNotifNotSyncedMessage";

    private const string NEXTPRESTIGELEVELNOTIFTITLE = "NextPrestigeLevelNotifTitle";
    private const string NEXTPRESTIGELEVELNOTIFMESSAGE = "NextPrestigeLevelNotifMessage";

	/// <summary>
	/// The key constants above must match these keys exactly, including case, because the
	/// dictionary uses default string comparison.
	/// </summary>
	public Dictionary<string, string> data = new Dictionary<string, string>();

	public int TokenDeliveryInitialCooldown { get { return GetInt(TOKENDELIVERY_INITIAL_COOLDOWN); } }
    public int NoTokenDeliveryAdUntilPrestigeLevel { get { return GetInt(NO_TOKENDELIVERY_AD_UNTIL_PRESTIGE_LEVEL); } }

	public string PositiveProductivityModifierBoostName { get { return GetString(POSITIVE_PROD_BOOST_NAME); } }
	public string ProductivityRewardBoostName { get { return GetString(PROD_REWARD_BOOST_NAME); } }
	public string FixCoinBoostName { get { return GetString(FIX_COIN_BOOST_NAME); } }
    
	public string Room0DefaultCharacter { get { return GetString(ROOM0DEFAULTCHARACTER); } }
	public string Room1DefaultCharacter { get { return GetString(ROOM1DEFAULTCHARACTER); } }
	public string Room2DefaultCharacter { get { return GetString(ROOM2DEFAULTCHARACTER); } }
	public string Room3DefaultCharacter { get { return GetString(ROOM3DEFAULTCHARACTER); } }

    public float OfflineCoinCapInHours { get { return GetFloat(OFFLINECOINCAPINHOURS); } }

    public string OfflineCoinNotifTitle { get { return GetString(OFFLINECOINNOTIFTITLE); } }
    public string OfflineCoinNotifMessage { get { return GetString(OFFLINECOINNOTIFMESSAGE); } }
    public string OfflineCoinNotifNotSyncedTitle { get { return GetString(OFFLINECOINNOTIFNOTSYNCEDTITLE); } }
    public string OfflineCoinNotifNotSyncedMessage { get { return GetString(OFFLINECOINNOTIFNOTSYNCEDMESSAGE); } }

    public string NextPrestigeLevelNotifTitle { get { return GetString(NEXTPRESTIGELEVELNOTIFTITLE); } }
    public string NextPrestigeLevelNotifMessage { get { return GetString(NEXTPRESTIGELEVELNOTIFMESSAGE); } }

    public bool ContainsKey(string key)
    {
        return data.ContainsKey(key);
    }

    public bool TryGetValue(string key, out string value)
    {
        return data.TryGetValue(key, out value);
    }

    /// <summary>
    /// The indexer and GetString behave the same: a direct lookup that throws on a missing key.
    /// </summary>
    public string this[string key]
    {
        get { return data[key]; }
    }

	public string GetString(string key)
	{
		return data [key];
	}

	/// <summary>
	/// Parses the value on each call; a non-integer or out-of-range value throws.
	/// </summary>
	public int GetInt(string key)
	{
		return int.Parse (data [key]);
	}

    public float GetFloat(string key)
    {
        // The data is written with a decimal point, whatever the device locale.
        return float.Parse(data[key], CultureInfo.InvariantCulture);
    }

	/// <summary>
	/// Splits on any of the given characters and parses every token, so "5,10,15" with ',' gives
	/// {5, 10, 15}. Adjacent separators produce an empty token, which fails to parse and throws.
	/// </summary>
	public int[] GetIntArray(string key, params char[] separator)
	{
		string[] tokens = data [key].Split (separator);
		int[] array = new int[tokens.Length];

		for(int i = 0 ; i < tokens.Length ; i++)
		{
			array[i] = int.Parse(tokens[i]);
		}

		return array;
	}

	/// <summary>
	/// Accepts ';' or ',' between the two bounds and ignores any further tokens. Unity's integer
	/// Random.Range excludes its upper bound, so the +1 makes both ends reachable: "3;7" returns 3
	/// to 7 inclusive. Fewer than two tokens throws IndexOutOfRangeException.
	/// </summary>
	public int GetRandomIntFromMinMax(string key)
	{
		int[] array = GetIntArray (key, ';', ',');

		return UnityEngine.Random.Range (array [0], array [1] + 1);
	}
}
