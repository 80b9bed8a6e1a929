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

    // Use this for initialization
    public virtual void Start () {
        saveDatas = new Dictionary<string, byte[]>();

        m_Thread = new Thread(Run);
        m_Thread.Start();
    }
    public virtual void Abort () {
        m_Thread.Abort();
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
            Thread.Sleep(3000);
            lock (m_Lock) {
                if(0 < saveDatas.Count) {
                    string key = saveDatas.Keys.First();
                    path = key;
                    data = saveDatas[key];
                    saveDatas.Remove(key);
                }
            }

            if(path != string.Empty && data != null)
            {
                // The write runs outside the lock, so Save is not blocked during disk I/O.
                File.WriteAllBytes(this.path, this.data);
                path = string.Empty;
                data = null;
            }
        }
    }
}
