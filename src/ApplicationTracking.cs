/*
 * Sends a device registration request once per running game. The device id is prefixed with a
 * platform tag and sent with the device model and a SHA-1 checksum in a query string, fetched by
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

public class ApplicationTracking : MonoBehaviour 
{
	public static string SECRET = "YOUR_TRACKING_SECRET";
	public static string TARGETURL = "http://tracking.example/hello.php";
	
	public void RegisterDevice()
	{
		string deviceId = SystemInfo.deviceUniqueIdentifier;
		deviceId = "AND" + deviceId; /* You should use a platform string to prevent id from being shared through platforms */ 
		string deviceModel = SystemInfo.deviceModel;
		
		// The checksum covers the id, the model and the shared constant joined in that order, so
		// the receiver must rebuild the same string to verify it.
		SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
        byte[] textBytes = Encoding.UTF8.GetBytes( deviceId + deviceModel + SECRET);
        byte[] hashBytes = sha1.ComputeHash(textBytes);

        string hash = string.Empty;
        // Each byte becomes two lowercase hex digits, so the 20-byte SHA-1 digest yields a
        // 40-character string.
        for (int i = 0; i < hashBytes.Length; i++)
            hash += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');

        string requestUri = TARGETURL + "?hwkey=" + deviceId + "&platform=" + WWW.EscapeURL(deviceModel) + "&chk=" + hash;
		
		StartCoroutine(SendRequest(requestUri));
	}

 
 	/// <summary>
 	/// Static, so it is shared by every instance: only the first Awake in the running game triggers
 	/// registration, and later instances skip it.
 	/// </summary>
 	static bool isDeviceRegistered;
	
    IEnumerator SendRequest(string requestUri) 
    {
        WWW www = new WWW(requestUri);
        yield return www;
    }  

	void Awake()
	{
		if (!isDeviceRegistered)
		{
			isDeviceRegistered = true;
			RegisterDevice();
		}
	}
}
