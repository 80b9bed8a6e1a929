/*
 * Keeps a game-wide clock that follows an NTP server instead of the device clock. Awake starts a
 * SyncThread worker. IsSynced and resuming from pause only raise that worker's request flag, and
 * the worker checks the flag every three seconds, runs a blocking UDP query and stores the result
 * under its lock. FixedUpdate on the main thread picks up each new stamp, pairs it with
 * Time.realtimeSinceStartup and raises onNetworkTimeSync. GetNetworkTime then extrapolates from
 * that pair and falls back to device UTC until a stamp has been adopted. Other routines fetch the
 * time by a blocking NTP query, by an asynchronous socket chain, or from the daytime service over
 * TCP.
 */
using UnityEngine;
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO;

public class GameClient : MonoBehaviour
{
    #region Online

    // Returns true if getnetworktime() will return the network or local time
    public static bool IsSynced() {
        // A zero localTimeAtSync means no stamp has been adopted yet. Each unsynced call asks the
        // worker for a query, and several asks before its next check collapse into one query.
        if(0f < localTimeAtSync) {
            return true;
        } else {
            SyncNetworkTime();

            return false;
        }
    }

    #endregion

    #region UI-Update
    public delegate void NetworkTimeSync ();
    /// <summary>
    /// Starting with an empty delegate means raising the event needs no null check when nobody has
    /// subscribed.
    /// </summary>
    public static event NetworkTimeSync onNetworkTimeSync = delegate { };

    /// <summary>
    /// Realtime-since-startup seconds at which networkTimeAtSync was taken. Zero marks the unsynced
    /// state, and the sync routines set it to zero while a query is in flight.
    /// </summary>
    private static float localTimeAtSync;
    /// <summary>
    /// Server time paired with localTimeAtSync, so GetSyncedNetworkTime can extrapolate without
    /// querying again.
    /// </summary>
    private static DateTime networkTimeAtSync;
    #endregion

    #region save-game
    /// <summary>
    /// Earliest realtime at which SyncNetworkTimeAsync may start another attempt. Each attempt
    /// pushes it mustWait seconds ahead.
    /// </summary>
    private static float nextTryLocalTime = 0f;
    /// <summary>
    /// Shared by the sync routines to mark a query in progress; SyncNetworkTimeAsync will not start
    /// while it is set.
    /// </summary>
    private static bool isSyncing = false;
    #endregion

    #region time

    void OnApplicationPause(bool paused)
    {
        if(!paused)
        {
            // Resuming asks for a fresh stamp, and the old pair stays in use until the worker
            // delivers one.
            SyncNetworkTime();
        }
    }

    // Returns network time if we're synced or local time if we're not
    public static DateTime GetNetworkTime() {
        if(IsSynced()) {
            return GetSyncedNetworkTime ();
        } else {
            return GetLocalTime ();
        }
    }

    // Returns local time
    public static DateTime GetLocalTime() {
        // The device clock is converted to UTC so that it lines up with the UTC stamps the NTP
        // routines produce.
        return DateTime.Now.ToUniversalTime ();
    }

    static DateTime GetSyncedNetworkTime() {
        // Example: a stamp reading 10:00:00 taken at realtime 12.5 s gives 10:01:00 when read at
        // realtime 72.5 s.
        float secondsSinceLastNetworkTimeSync = Time.realtimeSinceStartup - localTimeAtSync;
        return networkTimeAtSync.AddSeconds (secondsSinceLastNetworkTimeSync);
    }
    #endregion
	
	// Takes one network stamp
    #region synctime2
    private static void SyncNetworkTimeNtp()
	{
		// Clearing localTimeAtSync first makes IsSynced report false while the query runs. It
		// stays false if the query fails, because the catch below leaves it at zero.
		isSyncing = true;
		localTimeAtSync = 0f;
        
        // A 48-byte NTP packet in which only the first header byte is set for the request. The
        // reply is read back into the same buffer.
        var ntpData = new byte[48];
        ntpData[0] = 0x1B;
        try
		{
			// Only the first resolved address is used. A lookup failure or socket failure,
			// including the one-second send or receive timeout, lands in the empty catch.
			IPAddress[] addresses = Dns.GetHostEntry(NTP_SERVER).AddressList;
			var ipEndPoint = new IPEndPoint(addresses[0], 123);

			using Socket socket = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.SendTimeout = 1000;
			socket.ReceiveTimeout = 1000;
			socket.Connect(ipEndPoint);
			socket.Send(ntpData);
			socket.Receive(ntpData); 
			socket.Close();
            
            // Bytes 40 to 43 are the big-endian whole seconds and bytes 44 to 47 the 32-bit
            // fraction of the server's transmit timestamp, counted from 1 January 1900.
            ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
            ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];
            // Example: intPart 3 and fractPart 0x40000000 give 3000 + 250 = 3250 ms. Using ulong
            // keeps intPart * 1000 from overflowing 32 bits.
            ulong milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
            networkTimeAtSync = (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds);
			localTimeAtSync = Time.realtimeSinceStartup;
			onNetworkTimeSync ();
		} catch(Exception)
		{
		}
		
		isSyncing = false;
	}
    
    private const string NTP_SERVER = "time.windows.com";
    #endregion
    #region asynctime
    /// <summary>
    /// Seconds that SyncNetworkTimeAsync waits between attempts.
    /// </summary>
    private const float mustWait = 10f;

    /// <summary>
    /// One UDP socket, created once with the class and shared by every asynchronous attempt.
    /// </summary>
    public static Socket sock = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
    static SocketAsyncEventArgs socketEventArg;
    private static IPAddress address;
    private static IPEndPoint hostEntry;

    private SyncThread syncThread;
    /// <summary>
    /// Result of the asynchronous chain; it stays MinValue until a receive succeeds.
    /// </summary>
    private static DateTime asyncNetworkTimeAtSync = DateTime.MinValue;
    private static void SyncNetworkTimeAsync()
    {
        // An attempt starts only when none is running and the throttle time has passed. Example:
        // an attempt at 20 s blocks any other until after 30 s.
        if (!isSyncing && nextTryLocalTime < Time.realtimeSinceStartup)
        {
            localTimeAtSync = 0f;
            nextTryLocalTime = Time.realtimeSinceStartup + mustWait;
            try
            {
                socketEventArg = new SocketAsyncEventArgs();
                // The host is resolved before isSyncing is set, so a failed lookup returns without
                // blocking later attempts beyond the throttle.
                address = (Dns.GetHostEntry("pool.ntp.org")).AddressList[0];
                hostEntry = new IPEndPoint(address, 123);
            }
            catch (Exception)
            {
                return;
            }
            isSyncing = true;
            sock.SendTimeout = 1000;
            sock.ReceiveTimeout = 1000;
            // Connect, send and receive then chain through SocketEventArg_Completed, and each
            // stage starts the next.
            StartConnect();
        }
    }
    private static void StartConnect ()
    {
        // On a UDP socket, connecting only fixes the default remote end point used by the later
        // send and receive.
        socketEventArg.Completed += new EventHandler<SocketAsyncEventArgs>(SocketEventArg_Completed);
        socketEventArg.RemoteEndPoint = hostEntry;
        socketEventArg.UserToken = sock;
        
        sock.ConnectAsync(socketEventArg);
    }
    // This method is called when any async operation completes.
    // e contains information about the operation due to which
    // the delegate has been called.
    public static void SocketEventArg_Completed(object sender, SocketAsyncEventArgs e)
    {
        switch (e.LastOperation)
        {
            case SocketAsyncOperation.Connect:
                ProcessConnect (e);
                break;
            case SocketAsyncOperation.Send:
                ProcessSend(e);
                break;
            case SocketAsyncOperation.Receive:
                ProcessReceive(e);
                break;
            default:
                // This chain only starts connect, send and receive operations, so any other
                // completion is rejected.
                throw new Exception("Invalid operation completed");
        }
    }
    // This method is invoked when an asynchronous connect operation completes
    private static void ProcessConnect (SocketAsyncEventArgs e)
    {
        if(e.SocketError == SocketError.Success)
        {
            StartSend();
        }else
        {
            // Every failure branch clears isSyncing before throwing, so the next attempt is not
            // locked out.
            isSyncing = false;
            throw new SocketException((int)e.SocketError);
        }
    }
    // Sends the NTP request on the connected socket
    private static void StartSend ()
    {
        // Send uses a separate args object, while socketEventArg stays tied to the connect.
        SocketAsyncEventArgs sendEventArg = new SocketAsyncEventArgs();
        sendEventArg.Completed += new EventHandler<SocketAsyncEventArgs>(SocketEventArg_Completed);
        sendEventArg.RemoteEndPoint = hostEntry;
        sendEventArg.UserToken = sock;
        var ntpData = new byte[48];
        ntpData[0] = 0x1B;
        sendEventArg.SetBuffer(ntpData, 0, ntpData.Length);
        bool willRaiseEvent = sock.SendAsync(sendEventArg);
        // SendAsync returns false when it finished synchronously. Completed is then not raised, so
        // the next stage is called directly.
        if (!willRaiseEvent)
        {
            ProcessSend(sendEventArg);
        }
    }
    // This method is invoked when an asynchronous send operation completes.
    // On success, we initiate a receive operation.
    private static void ProcessSend(SocketAsyncEventArgs e)
    {
        if (e.SocketError == SocketError.Success)
        {
            // Make sure that the send completed before invoking receive.
            Socket s = e.UserToken as Socket;
            // The same args, still holding the request buffer, are reused for the receive, so the
            // reply overwrites the 48 request bytes.
            bool willRaiseEvent = s.ReceiveAsync(e);
            if (!willRaiseEvent)
            {
                ProcessReceive(e);
            }
        }else
        {
            isSyncing = false;
            throw new SocketException((int)e.SocketError);
        }
    }
    // This method is invoked when an asynchronous receive operation completes.
    // On success, we process the received data.
    private static void ProcessReceive(SocketAsyncEventArgs e)
    {
        if (e.SocketError == SocketError.Success)
        {
            var ntpData = new byte[48];
            ntpData[0] = 0x1B;
            try {
                // e.Buffer is the array passed to SetBuffer in StartSend, now holding the reply;
                // it replaces the freshly built array before any byte is read.
                ntpData = e.Buffer;
                ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
                ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];
                ulong milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
                asyncNetworkTimeAtSync = (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds);
            } catch(Exception)
            {
            }
            
            isSyncing = false;
        }else
        {
            isSyncing = false;
            throw new SocketException((int)e.SocketError);
        }
    }
    #endregion
    private static GameClient.NetworkTimeSync tl;
    
    void FixedUpdate ()
    {
        // receivedNetworkTime is read under the worker's lock. This local copy shadows the static
        // field, which is reached through the class name below.
        DateTime networkTimeAtSync = syncThread.receivedNetworkTime;
        // Each stamp is adopted once. MinValue means no query has succeeded yet, and a value equal
        // to the one already held counts as already taken.
        if(networkTimeAtSync != DateTime.MinValue && networkTimeAtSync != GameClient.networkTimeAtSync)
        {
            GameClient.networkTimeAtSync = networkTimeAtSync;
            // The pairing uses the realtime at which the stamp is adopted, so it lags the reply by
            // up to the time until this fixed step runs.
            localTimeAtSync = Time.realtimeSinceStartup;
            isSyncing = false;
            // The event is raised from FixedUpdate on the main thread, so handlers can touch Unity
            // objects.
            onNetworkTimeSync ();
        }
    }

    #region synctime3
    public static DateTime GetNISTDate(bool convertToLocalTime)
    {
        // Seeded from the current millisecond. Each of up to five tries picks a server at random,
        // and the same server can come up again.
        System.Random r = new System.Random(System.DateTime.Now.Millisecond);
        // Fallback result: today's local date at midnight, returned when no try yields an accepted
        // reply.
        DateTime nistDateTime = System.DateTime.Today;
        string strResponse = string.Empty;

        string[] servers = {
                               "64.90.182.55",
                               "206.246.118.250",
                               "207.200.81.113",
                               "128.138.188.172",
                               "64.113.32.5",
                               "64.147.116.229",
                               "64.125.78.85",
                               "128.138.188.172"};

        for (int i = 0; i < 5; i++)
        {
            try
            {
                using StreamReader sr = new StreamReader(new System.Net.Sockets.TcpClient(servers[r.Next(0, servers.Length)], 13).GetStream());
                // The daytime service sends one line and closes the connection, so ReadToEnd
                // returns once the server hangs up.
                strResponse = sr.ReadToEnd();
                sr.Close();
                // A reply is accepted only if it is longer than 47 characters and carries the
                // UTC(NIST) tag at offset 38. Otherwise the next try runs.
                if (strResponse.Length > 47 && strResponse.Substring(38, 9).Equals("UTC(NIST)"))//Check for the correct response
                {
                    // The fields sit at fixed positions: a day number at offset 1, then a
                    // two-digit year, month, day, hour, minute and second. A malformed field
                    // throws into the catch and moves on to the next try.
                    int jd = int.Parse(strResponse.Substring(1, 5));//Get the Julian Date from the return data
                    int yr = int.Parse(strResponse.Substring(7, 2));
                    int mo = int.Parse(strResponse.Substring(10, 2));
                    int dy = int.Parse(strResponse.Substring(13, 2));
                    int hr = int.Parse(strResponse.Substring(16, 2));
                    int mm = int.Parse(strResponse.Substring(19, 2));
                    int sc = int.Parse(strResponse.Substring(22, 2));
                    // The day number decides the century. Example: yr 15 becomes 2015 when the day
                    // number is 51544 or more, and 1915 otherwise.
                    if (jd >= 51544) { yr = 2000 + yr; } else { yr = 1900 + yr; }
                    nistDateTime = new DateTime(yr, mo, dy, hr, mm, sc);

                    // The parsed value has Unspecified kind, which ToLocalTime treats as UTC.
                    if (convertToLocalTime) nistDateTime = nistDateTime.ToLocalTime();

                    break;
                }
            }
            catch (Exception)
            {
            }
        }
        return nistDateTime;
    }
    #endregion

    #region sync
    void Awake ()
    {
        // Awake runs before any FixedUpdate, so the worker exists by the time FixedUpdate first
        // reads it.
        syncThread = new SyncThread();
        
        syncThread.Start();
    }
    
    #region synctime
    private static void SyncNetworkTimeWEB()
    {
        // This blocks the caller for the whole daytime lookup, and localTimeAtSync stays zero
        // meanwhile.
        localTimeAtSync = 0f;
        networkTimeAtSync = GetNISTDate(false);
        localTimeAtSync = Time.realtimeSinceStartup;
        onNetworkTimeSync ();
        isSyncing = true;
    }
    #endregion
    private static void SyncNetworkTime ()
    {
        // Requests are dropped when there is no GameClient in the scene or its Awake has not run
        // yet.
        if(instance != null && instance.syncThread != null) {
            instance.syncThread.Sync ();
        }
    }
    #endregion
    #region instance
    private static GameClient _instance;

    public static GameClient instance {
        get {
            // The result is cached after the first successful lookup. While no GameClient exists,
            // the lookup returns null and is repeated on every access.
            if(_instance == null)
            {
                _instance = GameObject.FindObjectOfType<GameClient>(); 
            }
            return _instance;
        }
    }
    #endregion
}

/// <summary>
/// Worker that runs NTP queries off the main thread. Sync only sets a flag, Run consumes the flag,
/// and the result is published through receivedNetworkTime.
/// </summary>
public class SyncThread {
    /// <summary>
    /// Set by Sync and cleared by Run, both under m_Lock.
    /// </summary>
    private bool shouldSync = false;
    private bool isSyncing = false;
    /// <summary>
    /// Guards shouldSync and receivedNetworkTimeValue between the main thread and the worker
    /// thread.
    /// </summary>
    private object m_Lock = new object();
    
    Thread m_Thread;
    private DateTime receivedNetworkTimeValue = DateTime.MinValue;
    /// <summary>
    /// Written by the worker thread and read by GameClient.FixedUpdate, under the lock so that no
    /// half-written value is read. It remains MinValue until the first successful query.
    /// </summary>
    public DateTime receivedNetworkTime { get { lock (m_Lock) { return receivedNetworkTimeValue; } } }

	// Use this for initialization
	public virtual void Start () {
		// Run loops with no exit condition.
		m_Thread = new Thread(Run);
        m_Thread.Start();
	}
	public virtual void Abort () {
        m_Thread.Abort();
    }

    public void Sync ()
    {
        lock (m_Lock) {
            shouldSync = true;
        }
    }
    void Run()
    {
        while(true) {
            // Requests are checked every three seconds. A Sync therefore waits up to that long,
            // and several Syncs within one interval produce a single query.
            Thread.Sleep(3000);
            bool syncRequested = false;
            lock(m_Lock) {
                if(shouldSync) {
                    syncRequested = true;
                    // The flag is taken and cleared under the lock. The query then runs outside
                    // the lock, so Sync and the getter never wait on the network.
                    shouldSync = false;
                }
            }
            if(syncRequested) {
                QueryNetworkTime();
            }
        }
    }
    private void QueryNetworkTime()
    {
        var ntpData = new byte[48];
        // Same request and parsing as SyncNetworkTimeNtp, sent to pool.ntp.org.
        ntpData[0] = 0x1B;
        try
        {
            IPAddress[] addresses = Dns.GetHostEntry("pool.ntp.org").AddressList;
            var ipEndPoint = new IPEndPoint(addresses[0], 123);

            using Socket socket = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SendTimeout = 1000;
            socket.ReceiveTimeout = 1000;
            socket.Connect(ipEndPoint);
            socket.Send(ntpData);
            // A timeout or any other failure is swallowed and the last published stamp is kept.
            // FixedUpdate then sees no change, and IsSynced keeps asking for a sync.
            socket.Receive(ntpData);
            socket.Close();
            
            ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
            ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];
            ulong milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
            lock (m_Lock) { receivedNetworkTimeValue = (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds); }
        } catch(Exception)
        {
        }
        
        isSyncing = false;
    }
}
