using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using LitJson;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// The offline video download queue. Its downloader fetches the episode file over HTTP from
    /// the download address, resuming a partial file, and reports as the SDK does: "type;value"
    /// messages on the task's message key.
    /// </summary>
    public class VideoDownloadService : CommonDownloadService
    {
        public const string DownloadUrlEnvKey = "VALLETRA_DOWNLOAD_URL";
        public const string DefaultDownloadUrl = "http://127.0.0.1:8765/download";
        /// <summary>
        /// 100 × 1024 × 1024 = 104857600 bytes.
        /// </summary>
        private const long MinSpace = 100L * 1024 * 1024;

        public enum VideoDownloadTaskStatus
        {
            Idle,
            Started,
            Paused,
            Complete,
            Error,
            Waiting,
            Checking,
        }

        public class TaskInfo : DownloadTaskInfo
        {
            public string albumId = string.Empty;
            public int episode;
            public string title = string.Empty;
            public uint episodeCount;
            public uint chnId;
            public uint sourceCode;
            public uint movieHallId;
            public int video3DType;
            public int videoPanoramaType;
            public int bitstream;

            /// <summary>
            /// Hides the base status with this service's enum view of the same stored value.
            /// </summary>
            public new VideoDownloadTaskStatus status
            {
                get { return (VideoDownloadTaskStatus)base.status; }
            }

            public bool IsPlayable()
            {
                return status == VideoDownloadTaskStatus.Complete && File.Exists(filePath);
            }

            public override string GetKey()
            {
                // The same episode at two bitstreams is two tasks, e.g. "123_4_2" and "123_4_5".
                // The short key "123_4" ignores bitstream.
                return albumId + "_" + episode + "_" + bitstream;
            }

            public override string GetShortKey()
            {
                return albumId + "_" + episode;
            }

            public override bool IsValide()
            {
                return !StringUtil.IsEmpty(albumId) && !StringUtil.IsEmpty(filePath);
            }

            public override string ToJson()
            {
                JsonData json = new JsonData();
                json["albumId"] = albumId;
                json["episode"] = episode;
                json["title"] = title;
                // LitJson's JsonData takes int, long and double but not uint or float, so unsigned
                // and float fields are widened.
                json["episodeCount"] = (long)episodeCount;
                json["chnId"] = (long)chnId;
                json["sourceCode"] = (long)sourceCode;
                json["movieHallId"] = (long)movieHallId;
                json["video3DType"] = video3DType;
                json["videoPanoramaType"] = videoPanoramaType;
                json["bitstream"] = bitstream;
                json["fileName"] = fileName;
                json["filePath"] = filePath;
                json["fileSize"] = (long)fileSize;
                json["createTime"] = createTime;
                json["status"] = (int)base.status;
                json["percent"] = (double)percent;
                return json.ToJson();
            }

            public override void FromJson(string text)
            {
                JsonData json = JsonMapper.ToObject(text);
                albumId = (string)json["albumId"];
                episode = (int)json["episode"];
                title = (string)json["title"];
                // These fields go through ToLong because LitJson reads a small number back as int
                // and a large one as long.
                episodeCount = (uint)ToLong(json["episodeCount"]);
                chnId = (uint)ToLong(json["chnId"]);
                sourceCode = (uint)ToLong(json["sourceCode"]);
                movieHallId = (uint)ToLong(json["movieHallId"]);
                video3DType = (int)json["video3DType"];
                videoPanoramaType = (int)json["videoPanoramaType"];
                bitstream = (int)json["bitstream"];
                fileName = (string)json["fileName"];
                filePath = (string)json["filePath"];
                fileSize = (ulong)ToLong(json["fileSize"]);
                createTime = ToLong(json["createTime"]);
                base.status = (DownloadTaskStatus)(int)json["status"];
                percent = (float)(double)json["percent"];
            }

            private static long ToLong(JsonData data)
            {
                // LitJson's long conversion rejects a value stored as int, so the int case is
                // unwrapped first.
                return data.IsInt ? (int)data : (long)data;
            }
        }

        /// <summary>
        /// The caller's view of a queued download.
        /// </summary>
        public class VideoDownloadTask
        {
            private DownloadTask mTask;

            public VideoDownloadTask(DownloadTask task)
            {
                mTask = task;
            }

            public TaskInfo GetTaskInfo()
            {
                return (TaskInfo)mTask.GetTaskInfo();
            }

            public void Start()
            {
                mTask.Start();
            }

            public void Pause()
            {
                mTask.Pause();
            }

            public DownloadTask Task
            {
                get { return mTask; }
            }
        }

        private class VideoDownloadTaskImp : DownloadTaskImp
        {
            public VideoDownloadTaskImp(CommonDownloadService service, int taskId, TaskInfo info) : base(service, taskId, null)
            {
                mTaskInfo = info;
            }
        }

        private class Downloader
        {
            public string url;
            public string path;
            public CancellationTokenSource cancel;
            public long lastBytes;
            public DateTime lastTime;
        }

        private static readonly HttpClient mHttpClient = new HttpClient();
        private readonly Dictionary<int, Downloader> mDownloaders = new Dictionary<int, Downloader>();

        public static VideoDownloadService Create()
        {
            return new VideoDownloadService();
        }

        public static string GetDownloadAddress()
        {
            // The environment variable overrides the default. A trailing slash is trimmed so the
            // task path does not double it.
            string url = Environment.GetEnvironmentVariable(DownloadUrlEnvKey);
            return StringUtil.IsEmpty(url) ? DefaultDownloadUrl : url.TrimEnd('/');
        }

        public static string GetDownloadFolder()
        {
            return Path.Combine(Application.persistentDataPath, "download");
        }

        /// <summary>
        /// Queues the episode described by info (albumId, episode, bitstream and the play fields);
        /// the file goes to the download folder. Status changes are also sent as
        /// MessageServiceKeys.OnDownloadTriged with the task.
        /// </summary>
        public void AddTask(TaskInfo info, Action<VideoDownloadTask, object> callback, object userData)
        {
            AddTask(info, OnTaskStatusChanged, (DownloadTask task, object param) =>
            {
                // A null task from the base reaches the callback as null rather than as an empty
                // wrapper.
                callback?.Invoke(task == null ? null : new VideoDownloadTask(task), param);
            }, userData);
        }

        public void GetTasks(Action<VideoDownloadTask[], object> callback, object userData)
        {
            GetTasks((DownloadTask[] tasks, object param) =>
            {
                callback(Array.ConvertAll(tasks, t => new VideoDownloadTask(t)), param);
            }, userData);
        }

        public void GetTaskByAlbumId(string albumId, int episode, Action<VideoDownloadTask, object> callback, object userData)
        {
            GetTasks((VideoDownloadTask[] tasks, object param) =>
            {
                // The first task for that album and episode is returned, whatever its bitstream;
                // null if there is none.
                callback(Array.Find(tasks, t => t.GetTaskInfo().albumId == albumId && t.GetTaskInfo().episode == episode), param);
            }, userData);
        }

        public void RemoveTask(VideoDownloadTask task)
        {
            RemoveTask(task.Task);
        }

        private void OnTaskStatusChanged(DownloadTask task)
        {
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnDownloadTriged, new VideoDownloadTask(task));
        }

        protected override bool IsEnable()
        {
            return true;
        }

        protected override bool AddTask_IsDownloadTaskExist(object taskParam, DownloadTaskInfo taskInfo)
        {
            // Duplicates are judged by the full key, so album, episode and bitstream must all
            // match.
            return ((TaskInfo)taskParam).GetKey() == taskInfo.GetKey();
        }

        protected override DownloadTaskImp AddTask_CreateDownloadTask(object taskParam)
        {
            TaskInfo info = (TaskInfo)taskParam;
            // The file is named from the full key, e.g. "123_4_2.mp4" in the download folder.
            info.fileName = info.GetKey() + ".mp4";
            info.filePath = Path.Combine(GetDownloadFolder(), info.fileName);
            info.createTime = DateTime.Now.Ticks;
            return new VideoDownloadTaskImp(this, GenerateTaskId(), info);
        }

        protected override string GetDonwload3GOptionKey()
        {
            return "VideoDownloadService_3GOption";
        }

        private static string GetDBPath()
        {
            return Path.Combine(Application.persistentDataPath, "video_download_tasks.json");
        }

        /// <summary>
        /// The store holds one JSON task per line; blank lines are skipped. Task ids are not
        /// stored, so each load assigns fresh ones.
        /// </summary>
        protected override bool DBInit()
        {
            string path = GetDBPath();
            if (File.Exists(path))
            {
                lock (mLockListTasks)
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        if (StringUtil.IsEmpty(line))
                        {
                            continue;
                        }
                        TaskInfo info = new TaskInfo();
                        info.FromJson(line);
                        VideoDownloadTaskImp task = new VideoDownloadTaskImp(this, GenerateTaskId(), info);
                        task.SetCallback(OnTaskStatusChanged);
                        task.Init();
                        mListTasks.Add(task);
                    }
                }
            }
            return true;
        }

        protected override void DBUninit()
        {
            DBSave();
        }

        /// <summary>
        /// Adding, removing and updating all rewrite the whole file from the current task list.
        /// </summary>
        protected override bool DBAdd(DownloadTaskInfo taskInfo)
        {
            return DBSave();
        }

        protected override bool DBRemove(DownloadTaskInfo taskInfo)
        {
            return DBSave();
        }

        protected override bool DBUpdate(DownloadTaskInfo taskInfo)
        {
            return DBSave();
        }

        private bool DBSave()
        {
            // The lines are collected under the task lock, and the file is written after releasing
            // it.
            List<string> lines = new List<string>();
            lock (mLockListTasks)
            {
                foreach (DownloadTaskImp task in mListTasks)
                {
                    lines.Add(task.GetTaskInfo().ToJson());
                }
            }
            try
            {
                File.WriteAllLines(GetDBPath(), lines);
                return true;
            }
            catch (Exception e)
            {
                DordatorLog.LogError("VideoDownloadService.DBSave : " + e.Message);
                return false;
            }
        }

        protected override bool SDKAddTask(int taskId, DownloadTask task)
        {
            TaskInfo info = (TaskInfo)task.GetTaskInfo();
            Downloader downloader = new Downloader();
            // The file's address is the download address plus album, episode and bitstream, e.g.
            // ".../download/123/4/2".
            downloader.url = GetDownloadAddress() + "/" + info.albumId + "/" + info.episode + "/" + info.bitstream;
            downloader.path = info.filePath;
            lock (mDownloaders)
            {
                mDownloaders[taskId] = downloader;
            }
            return true;
        }

        protected override void SDKRemoveTask(int taskId)
        {
            lock (mDownloaders)
            {
                CancelDownload(taskId);
                mDownloaders.Remove(taskId);
            }
        }

        protected override bool SDKStartTask(int taskId)
        {
            Downloader downloader;
            lock (mDownloaders)
            {
                // Any running download of this task is cancelled first, so at most one thread
                // writes the file. An unknown task id fails.
                downloader = CancelDownload(taskId);
                if (downloader == null)
                {
                    return false;
                }
                downloader.cancel = new CancellationTokenSource();
            }
            CancellationToken token = downloader.cancel.Token;
            // This is a background thread, so it does not keep the process alive.
            new Thread(() => Download(taskId, downloader, token)) { IsBackground = true }.Start();
            return true;
        }

        protected override bool SDKPauseTask(int taskId)
        {
            return CancelDownload(taskId) != null;
        }

        protected override bool SDKStopTask(int taskId)
        {
            return CancelDownload(taskId) != null;
        }

        /// <summary>
        /// Cancels the task's running download; returns its downloader, or null for no such task.
        /// </summary>
        private Downloader CancelDownload(int taskId)
        {
            lock (mDownloaders)
            {
                Downloader downloader;
                if (mDownloaders.TryGetValue(taskId, out downloader) && downloader.cancel != null)
                {
                    downloader.cancel.Cancel();
                    // A null source marks the task as not downloading: speed then reads 0, and the
                    // next start makes a new source.
                    downloader.cancel = null;
                }
                return downloader;
            }
        }

        /// <summary>
        /// The speed in bytes per second since the previous update.
        /// </summary>
        protected override bool SDKUpdateTask(int taskId, DownloadTaskInfo taskInfo)
        {
            lock (mDownloaders)
            {
                Downloader downloader;
                if (!mDownloaders.TryGetValue(taskId, out downloader))
                {
                    return false;
                }
                long bytes = File.Exists(downloader.path) ? new FileInfo(downloader.path).Length : 0;
                DateTime now = DateTime.Now;
                // On the first update, lastTime is DateTime.MinValue, so the gap exceeds 60
                // seconds and the speed reads 0.
                double seconds = (now - downloader.lastTime).TotalSeconds;
                // For example, 3145728 more bytes in 2 seconds gives 1572864 bytes per second.
                // Gaps over 60 seconds, or a stopped download, give 0.
                taskInfo.speed = (downloader.cancel == null || seconds <= 0 || seconds > 60) ? 0 : (int)((bytes - downloader.lastBytes) / seconds);
                downloader.lastBytes = bytes;
                downloader.lastTime = now;
                return true;
            }
        }

        protected override long GetMinSpace()
        {
            return MinSpace;
        }

        protected override string GetTips(TipsType tipsType)
        {
            // Space pauses get the storage tip; every other tips type gets the network tip.
            return tipsType == TipsType.PausedBySpace ? "存储空间不足，下载已暂停" : "网络已断开，下载已暂停";
        }

        //@thread download thread
        private void Download(int taskId, Downloader downloader, CancellationToken token)
        {
            string key = "DownTask_" + taskId + "_OnStatusChanged";
            // The flag is true only while the file is being touched. An exception raised then
            // shows the storage tip, while one during the request or network read does not.
            bool writing = true;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(downloader.path));
                long existing = File.Exists(downloader.path) ? new FileInfo(downloader.path).Length : 0;
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, downloader.url);
                if (existing > 0)
                {
                    // A partial file asks for the rest from its current length.
                    request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(existing, null);
                }
                writing = false;
                using (HttpResponseMessage response = mHttpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).Result)
                {
                    response.EnsureSuccessStatusCode();
                    bool partial = response.StatusCode == System.Net.HttpStatusCode.PartialContent;
                    // Only a 206 reply appends after the existing bytes. A 200 means the whole
                    // file came back, so the file is rewritten from zero.
                    long current = partial ? existing : 0;
                    long? length = response.Content.Headers.ContentLength;
                    // With 4000000 bytes on disk and 1000000 to come, the total is 5000000.
                    long total = current + (length ?? 0);
                    Stream input = response.Content.ReadAsStreamAsync().Result;
                    writing = true;
                    using (input)
                    using (FileStream output = new FileStream(downloader.path, partial ? FileMode.Append : FileMode.Create, FileAccess.Write))
                    {
                        byte[] buffer = new byte[64 * 1024];
                        int read;
                        DateTime lastReport = DateTime.MinValue;
                        writing = false;
                        while ((read = input.ReadAsync(buffer, 0, buffer.Length, token).Result) > 0)
                        {
                            writing = true;
                            output.Write(buffer, 0, read);
                            writing = false;
                            current += read;
                            // Progress "2;total:current" goes out at most every 200 ms, and only
                            // when the length is known.
                            if (length.HasValue && (DateTime.Now - lastReport).TotalMilliseconds >= 200)
                            {
                                lastReport = DateTime.Now;
                                PostStatus(key, "2;" + total + ":" + current);
                            }
                        }
                        // Closing the file stream flushes it, so this counts as writing.
                        writing = true;
                    }
                    if (current > 0)
                    {
                        // A final "2;current:current" reports full progress before "0;" marks the
                        // task complete.
                        PostStatus(key, "2;" + current + ":" + current);
                    }
                    PostStatus(key, "0;" + (int)DownloadTaskStatus.Complete);
                }
                lock (mDownloaders)
                {
                    downloader.cancel = null;
                }
            }
            catch (Exception e)
            {
                // A cancelled download ends silently; pause, stop and restart post their own
                // state.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                DordatorLog.LogError("VideoDownloadService.Download : " + downloader.url + " : " + e.Message);
                if (writing)
                {
                    VRServiceManager.GetGameObjectService().RegisterEventAction(0, p => ShowTips(GetTips(TipsType.PausedBySpace)), null);
                }
                // A failure is posted as "1;" plus the exception's type name.
                PostStatus(key, "1;" + e.GetType().Name);
            }
        }

        private void PostStatus(string key, string message)
        {
            // The message is delivered through the game object service, not sent directly from the
            // download thread.
            VRServiceManager.GetGameObjectService().RegisterEventAction(0, p => VRServiceManager.GetMessageService().SendMessage(key, p), message);
        }
    }
}
