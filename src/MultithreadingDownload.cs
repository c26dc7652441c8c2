/*
 * Runs download work on a small pool of background threads: one thread drains the first action
 * queue and the rest share the second, each pass taking at most one action under a single static
 * lock. Callers queue closures with PushAction1 or PushAction2. DoDownload streams a URL to a file
 * and adds the size of every chunk to a shared byte counter. Update runs queued main-thread
 * actions and, once per second, turns that counter into the value GetDownloadSpeed reports. Run
 * must be called before any work is done; Stop, or the finalizer, clears both queues and ends
 * every worker loop.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;

public class MultithreadingDownload
{

    const int READ_BLOCK = 8192;   // 8KB
    /// <summary>
    /// Bytes received since the last speed sample, summed across all download threads;
    /// UpdateDownloadSpeed reads and resets it under _lockObj.
    /// </summary>
    static long accumulateBytesReceived = 0;

    private static readonly object _lockObj = new object();
    /// <summary>
    /// Static, so one Run or Stop switches the loops of every instance's workers; workers check it
    /// under _lockObj on each pass.
    /// </summary>
    public static bool m_isRun = false;

    System.Threading.Thread[] m_threads;
    Queue<Action> pendingAction1 = new Queue<Action>(8);
    Queue<Action> pendingAction2 = new Queue<Action>(8);
    /// <summary>
    /// Count of worker passes currently between their increment and decrement, and IsFree needs it
    /// at zero. It rises on every pass, with or without an action, so even an idle pool is briefly
    /// above zero.
    /// </summary>
    static int workItemNum = 0;
    /// <summary>
    /// Update drains this on its calling thread while holding this queue's own lock.
    /// </summary>
    Queue<Action> pendingMainThreadAction = new Queue<Action>();
    float lastCalcDownloadSpeedTime = 0;
    float downloadSpeed = 0;

    public MultithreadingDownload()
    {
    }

    ~MultithreadingDownload()
    {
        Stop();
    }

    /// <summary>
    /// Clears the shared flag, and workers see it at the start of their next pass and leave their
    /// loop, so an action already running still finishes. Queued actions that never started are
    /// dropped.
    /// </summary>
    public void Stop()
    {
        UnityEngine.Debug.LogError("======================Stop=================");
        lock (_lockObj)
        {
            m_isRun = false;
            pendingAction1.Clear();
            pendingAction2.Clear();
            if (m_threads != null)
            {
                m_threads = null;
            }
        }
    }


    public void Run()
    {
        UnityEngine.Debug.LogError("======================run=================");
        // Two threads per core, at least two and at most five: 4 cores give 8, which is capped to
        // 5; 1 core gives 2.
        int count = Mathf.Max(2, SystemInfo.processorCount * 2);
        if (count > 5)
        {
            count = 5;
        }
        m_threads = new System.Threading.Thread[count];
        // Thread 0 alone serves pendingAction1, so actions pushed there run one at a time in
        // order; the remaining threads compete for pendingAction2.
        m_threads[0] = new System.Threading.Thread(ThreadWorkItem1);
        for (int i = 1; i < count; ++i)
        {
            System.Threading.Thread th = new System.Threading.Thread(ThreadWorkItem2);
            m_threads[i] = th;
        }
        // Set before the threads start so that their first pass does not exit at once.
        m_isRun = true;
        for (int i = 0; i < count; ++i)
        {
            System.Threading.Thread th = m_threads[i];
            // Background threads do not keep the process alive.
            th.IsBackground = true;
            th.Priority = ThreadPriority.Highest;
            th.Name = "多线程下载_" + i;
            // The instance is passed as the thread argument because the work methods are static.
            th.Start(this);
        }
        UnityEngine.Debug.LogError("线程数量:" + count + ",isRun = " + m_isRun);
    }

    internal void Update()
    {
        lock (_lockObj)
        {
            // After Stop, Update returns here, so main-thread actions stay queued and the speed is
            // no longer sampled.
            if (!m_isRun)
            {
                return;
            }
        }
        // 主线程更新
        lock (pendingMainThreadAction)
        {
            while (pendingMainThreadAction.Count > 0)
            {
                Action action = pendingMainThreadAction.Dequeue();
                // Actions run while the queue lock is held, so another thread that locks the queue
                // to add to it waits until this loop ends.
                action();
            }
        }
        // 每1s计算一下下載速度
        UpdateDownloadSpeed();
    }

    void UpdateDownloadSpeed()
    {
        // 每1s計算一下下載速度
        const float fSampleTime = 1.0f;
        // Update may run less often than once per second, so a sample can cover more than a
        // second; the value is bytes since the previous sample, not divided by elapsed time.
        if (Time.realtimeSinceStartup - lastCalcDownloadSpeedTime < fSampleTime)
            return;
        lastCalcDownloadSpeedTime = Time.realtimeSinceStartup;
        lock (_lockObj)
        {
            // Reading and resetting under the same lock as the download threads' additions keeps
            // any chunk from being lost between the two steps.
            downloadSpeed = accumulateBytesReceived;
            accumulateBytesReceived = 0;
        }
    }

    // ThreadWorkItem
    static void ThreadWorkItem1(System.Object o)
    {
        MultithreadingDownload unity_downloader = (MultithreadingDownload)o;
        DoWorkItem(unity_downloader, unity_downloader.pendingAction1);
    }

    static void ThreadWorkItem2(System.Object o)
    {
        MultithreadingDownload unity_downloader = (MultithreadingDownload)o;
        DoWorkItem(unity_downloader, unity_downloader.pendingAction2);
    }

    /// <summary>
    /// Worker loop: each pass takes at most one action under the lock and runs it outside the lock,
    /// so pushes and other workers are not blocked. It then sleeps 60 ms, also when the queue was
    /// empty.
    /// </summary>
    static void DoWorkItem(MultithreadingDownload downloader, Queue<Action> pendingAction)
    {
        Action act = null;
        while (true)
        {
            try
            {
                // 動作池
                lock (_lockObj)
                {
                    if (!m_isRun)
                        break;

                    if (pendingAction.Count > 0)
                    {
                        act = pendingAction.Dequeue();
                    }
                    workItemNum++;
                }
                if (act != null)
                {
                    act();
                    act = null;
                }
                lock (_lockObj)
                {
                    workItemNum--;
                }
            }
            catch (Exception e)
            {
                // Clearing the action here stops the action that threw from running again on the
                // next pass; the pass it raised is counted off, as after an action that returns.
                act = null;
                lock (_lockObj)
                {
                    workItemNum--;
                }
                UnityEngine.Debug.LogError(e);
            }
            finally
            {
                System.Threading.Thread.Sleep(60);
            }
        }
    }

    public void PushAction1(Action action)
    {
        lock (_lockObj)
        {
            pendingAction1.Enqueue(action);
        }
    }

    public void PushAction2(Action action)
    {
        lock (_lockObj)
        {
            pendingAction2.Enqueue(action);

        }
    }

    /// <summary>
    /// True only when both queues are empty and no worker is inside a pass; a pass in progress,
    /// even an idle one, reports busy.
    /// </summary>
    internal bool IsFree()
    {
        lock (_lockObj)
        {
            if (pendingAction1.Count > 0 || pendingAction2.Count > 0) return false;
            return workItemNum == 0 ? true : false;
        }
    }

    /// <summary>
    /// Deletes any existing file and writes the whole response body to a new one in 8 KB reads.
    /// Returns true on success. On any exception it closes the file, logs, puts the exception text
    /// in strError and returns false, leaving whatever was written on disk.
    /// </summary>
    public static bool DoDownload(MultithreadingDownload downloader, int index, string url, string fileName, out string strError)
    {
        strError = null;
        long fileLength = 0L;
        FileStream fs = null;
        try
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            fs = new FileStream(fileName, FileMode.Create);
            HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
            // Raises the concurrent connection limit of the ServicePoint for this URL's host, so
            // parallel downloads to one host are not held to its default limit.
            webRequest.ServicePoint.ConnectionLimit = 512;
            // -1 means no timeout, both for getting the response and for each read.
            webRequest.ReadWriteTimeout = webRequest.Timeout = -1;
            if (fileLength > 0)
            {
                webRequest.AddRange((int)fileLength);
            }
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // Seconds since the epoch, shifted to local time; used only as the log prefix.
            long nowTime = (long)(DateTime.Now - startTime).TotalSeconds;
            UnityEngine.Debug.Log(string.Format("{3}: 下载第{0}个文件,url={1},file={2}", index, url, fileName, nowTime));
            using (HttpWebResponse webReponse = (HttpWebResponse)webRequest.GetResponse())
            {
                long totalLength = webReponse.ContentLength;
                Stream stream = webReponse.GetResponseStream();
                long length = 0;
                byte[] buffer = new byte[READ_BLOCK];
                // Read returns 0 only at end of stream, which ends the loop; each chunk is counted
                // toward the speed before it is written.
                int offset = stream.Read(buffer, 0, buffer.Length);
                while (offset > 0)
                {
                    length += offset;
                    lock (_lockObj)
                    {
                        accumulateBytesReceived += offset;
                    }
                    fs.Write(buffer, 0, offset);
                    offset = stream.Read(buffer, 0, buffer.Length);
                }
                fs.Flush();
                fs.Close();
                stream.Close();
                webReponse.Close();
            }
            webRequest.Abort();
            return true;
        }
        catch (Exception e)
        {
            if (fs != null) fs.Close();
            UnityEngine.Debug.LogError(e);
            strError = e.ToString();
        }
        return false;
    }

    public float GetDownloadSpeed()
    {
        // Divides the last sample by 1,048,576, so 2,097,152 bytes give 2.0, the megabytes
        // received in that sample.
        return downloadSpeed / (1024 * 1024);
    }
}
