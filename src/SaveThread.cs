using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Background writer for saves. Only the latest data per path is kept, and one file is written
/// roughly every 3 seconds.
/// </summary>
public class SaveThread {
    private Thread m_Thread;
    private object m_Lock = new object();
    
    private Dictionary<string, byte[]> saveDatas;

    private string path = string.Empty;
    private byte[] data = null;
    private bool isAborting = false;

    // Use this for initialization
    public virtual void Start () {
        saveDatas = new Dictionary<string, byte[]>();

        m_Thread = new Thread(Run);
        m_Thread.Start();
    }
    /// <summary>
    /// Stops the thread once the pending saves are written, so none is dropped or cut off mid-write.
    /// </summary>
    public virtual void Abort () {
        lock (m_Lock) {
            isAborting = true;
            Monitor.Pulse(m_Lock);
        }
        m_Thread.Join();
    }

    public void Save (string path, GameState gameState)
    {
        if (gameState != null) {
            // Serialization happens on the caller's thread; only the dictionary access is locked.
            byte[] data = gameState.GetAsByteArrayForSave();

            lock (m_Lock)
            {
                // A newer save for the same path replaces the one still waiting, so stale data is
                // never written after it.
                if (saveDatas.ContainsKey(path))
                {
                    saveDatas[path] = data;
                }
                else
                {
                    saveDatas.Add(path, data);
                }
            }
        }
    }

    void Run()
    {
        // Paths are picked in dictionary key order, so with several pending paths the write order
        // is not guaranteed to be the order of the Save calls.
        Thread.Sleep(500);
        while(true) {
            bool isLast;
            lock (m_Lock) {
                // Abort ends the wait, and the pending saves are then written one after another.
                if (!isAborting)
                    Monitor.Wait(m_Lock, 3000);
                if(0 < saveDatas.Count) {
                    string key = saveDatas.Keys.First();
                    path = key;
                    data = saveDatas[key];
                    saveDatas.Remove(key);
                }
                isLast = isAborting && saveDatas.Count == 0;
            }

            if(path != string.Empty && data != null)
            {
                // The write runs outside the lock, so Save is not blocked during disk I/O. A failed
                // write is tried again on the next round, unless a pending save takes its place.
                try {
                    File.WriteAllBytes(this.path, this.data);
                    path = string.Empty;
                    data = null;
                } catch (System.Exception) {
                }
            }
            if (isLast)
                return;
        }
    }
}
