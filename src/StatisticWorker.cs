using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine;
using ValleTra;

/// <summary>
/// Caches one kind of statistic record, keeps the cache in a file under persistentDataPath and
/// sends each record as a GET to the statistics address, its keys and values as the query string.
/// </summary>
public abstract class StatisticWorker
{
    public const string StatisticUrlEnvKey = "VALLETRA_STATISTIC_URL";
    public const string DefaultStatisticUrl = "http://127.0.0.1:8765/statistic";
    /// <summary>
    /// Every 30 s the timer sends whatever is cached. Reaching 20 records sends at once, and past
    /// 500 the oldest record is dropped.
    /// </summary>
    private const int CheckIntervalMs = 30000;
    private const int SendCount = 20;
    private const int MaxCacheCount = 500;

    /// <summary>
    /// One client serves every worker. A request that takes longer than 10 s fails and ends that
    /// send.
    /// </summary>
    private static readonly HttpClient mHttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    private readonly string mType;
    private readonly List<StatisticEntity> mCache = new List<StatisticEntity>();
    private readonly object mLock = new object();
    private readonly object mFileLock = new object();
    private string mFilePath;
    private TimerInterval mCheckTimer;
    private int mSending;

    protected StatisticWorker(string type)
    {
        mType = type;
    }

    public static string GetOSVersion()
    {
        return VRServiceManager.GetSystemInfoService().OSVersion;
    }

    public static string GetUA()
    {
        return VRServiceManager.GetSystemInfoService().DeviceModel;
    }

    private static string GetStatisticUrl()
    {
        return Environment.GetEnvironmentVariable(StatisticUrlEnvKey) ?? DefaultStatisticUrl;
    }

    public void EnableCheckTimer(bool enable)
    {
        // Only one timer exists per worker, so repeated enables or disables do nothing.
        if (enable && mCheckTimer == null)
        {
            mCheckTimer = new TimerInterval(CheckSendStatistic, CheckIntervalMs);
            VRServiceManager.GetTimerService().RegisterTimer(mCheckTimer);
        }
        else if (!enable && mCheckTimer != null)
        {
            VRServiceManager.GetTimerService().UnregisterTimer(mCheckTimer);
            mCheckTimer = null;
        }
    }

    internal void AddToCache(StatisticEntity entity)
    {
        int count;
        lock (mLock)
        {
            mCache.Add(entity);
            // Only the newest 500 are kept: adding the 501st drops the first.
            if (mCache.Count > MaxCacheCount)
            {
                mCache.RemoveAt(0);
            }
            count = mCache.Count;
        }
        // The count is taken under the lock, but the send starts outside it.
        if (count >= SendCount)
        {
            InvokeSendStatistic();
        }
    }

    public void CheckSendStatistic()
    {
        lock (mLock)
        {
            if (mCache.Count == 0)
            {
                return;
            }
        }
        InvokeSendStatistic();
    }

    public void InvokeSendStatistic()
    {
        // mSending lets only one send task run per worker. A request during a send, or while the
        // switch is closed, is dropped and the records wait for the timer.
        if (StatisticsSwitch.IsOpen() && Interlocked.Exchange(ref mSending, 1) == 0)
        {
            ThreadPool.QueueUserWorkItem(SendStatisticTask);
        }
    }

    /// <summary>
    /// Loads once; the saved records go before anything cached since.
    /// </summary>
    public void LoadStatistic()
    {
        // A set mFilePath marks the load as done, and saves made before it do nothing.
        if (mFilePath != null)
        {
            return;
        }
        mFilePath = Path.Combine(Application.persistentDataPath, "statistic", mType + ".txt");
        List<StatisticEntity> loaded = new List<StatisticEntity>();
        try
        {
            lock (mFileLock)
            {
                if (File.Exists(mFilePath))
                {
                    foreach (string line in File.ReadAllLines(mFilePath))
                    {
                        if (line.Length > 0)
                        {
                            loaded.Add(new StatisticEntity(ParseQuery(line)));
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            DordatorLog.LogWarning("StatisticWorker." + mType + " load failed: " + e.Message);
        }
        lock (mLock)
        {
            // Saved records go first so the cache stays oldest first, which is the order they are
            // sent in.
            mCache.InsertRange(0, loaded);
        }
        DordatorLog.Log("StatisticWorker." + mType + " loaded " + loaded.Count);
    }

    public void SaveStatistic()
    {
        ThreadPool.QueueUserWorkItem(SaveStatisticTask);
    }

    public void SaveStatisticTask(object param)
    {
        if (mFilePath == null)
        {
            return;
        }
        try
        {
            // The cache is read under the file lock, so a later write always holds a later cache.
            lock (mFileLock)
            {
                StringBuilder sb = new StringBuilder();
                // mFileLock is always taken before mLock, never the reverse.
                lock (mLock)
                {
                    foreach (StatisticEntity entity in mCache)
                    {
                        sb.Append(ToQuery(entity)).Append('\n');
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(mFilePath));
                // Written aside and moved in, so a process that ends mid-write leaves the last whole file.
                File.WriteAllText(mFilePath + ".tmp", sb.ToString());
                File.Move(mFilePath + ".tmp", mFilePath, true);
            }
        }
        catch (Exception e)
        {
            DordatorLog.LogWarning("StatisticWorker." + mType + " save failed: " + e.Message);
        }
    }

    /// <summary>
    /// Sends the records in order and stops at the first failure; each record leaves the cache and the
    /// file once the server has taken it, before the next is sent.
    /// </summary>
    private void SendStatisticTask(object param)
    {
        List<StatisticEntity> sending;
        lock (mLock)
        {
            // The send works on a copy, so records added meanwhile wait for the next send.
            sending = new List<StatisticEntity>(mCache);
        }
        int sent = 0;
        try
        {
            // The address has the form "<statistic url>/act?" followed by the record's query.
            string url = GetStatisticUrl() + "/" + mType + "?";
            for (; sent < sending.Count; ++sent)
            {
                using (HttpResponseMessage response = mHttpClient.GetAsync(url + ToQuery(sending[sent])).GetAwaiter().GetResult())
                {
                    response.EnsureSuccessStatusCode();
                }
                lock (mLock)
                {
                    // Removal is by reference. A record already dropped by the 500 cap is simply
                    // not found.
                    mCache.Remove(sending[sent]);
                }
                SaveStatisticTask(null);
            }
        }
        catch (Exception e)
        {
            DordatorLog.LogWarning("StatisticWorker." + mType + " send failed: " + e.Message);
        }
        DordatorLog.Log("StatisticWorker." + mType + " sent " + sent + "/" + sending.Count);
        // This save also runs after a failure. The flag is cleared last, so the next send starts
        // only after it.
        SaveStatisticTask(null);
        Interlocked.Exchange(ref mSending, 0);
    }

    private static string ToQuery(StatisticEntity entity)
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> property in entity.Properties)
        {
            if (sb.Length > 0)
            {
                sb.Append('&');
            }
            // Keys and values are percent-escaped, so a saved line holds no raw '&', '=' or
            // newline. A null value is sent as empty.
            sb.Append(Uri.EscapeDataString(property.Key)).Append('=').Append(Uri.EscapeDataString(property.Value ?? string.Empty));
        }
        return sb.ToString();
    }

    private static List<KeyValuePair<string, string>> ParseQuery(string query)
    {
        List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>();
        foreach (string pair in query.Split('&'))
        {
            int index = pair.IndexOf('=');
            // A pair without '=' becomes a key with an empty value: "a=1&b" gives ("a","1") and
            // ("b","").
            properties.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(index < 0 ? pair : pair.Substring(0, index)), index < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(index + 1))));
        }
        return properties;
    }
}
