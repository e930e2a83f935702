/*
 * Runs a fixed pool of ten WebClient workers that download URLs either into a local file or into
 * memory, and feeds them from four queues that are drained in a fixed priority order. Callers
 * queue a DownloadTask through OnDownloadTask or LoadPosterImageAsync, and Trig hands the head of
 * the highest non-empty queue to each idle worker, which runs the blocking download on a thread
 * pool and then reports through OnDownloadFinish. That method fires the task's callback, marks the
 * worker idle and sends MessageKeyOnWebClientFree, whose receiver calls Trig again, so queued work
 * keeps moving as workers free up. Each queue has its own lock object, and the app-quit event
 * releases every worker and empties the queues.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace ValleTra
{
    public class WebClientService
    {
        /// <summary>
        /// For saved-file downloads, the boxed DownloadResult value itself is what the task's
        /// callback receives.
        /// </summary>
        public enum DownloadResult
        {
            DownloadSucceed,
            DownloadFailed
        }
        /// <summary>
        /// Declaration order matches the order in which Trig drains the queues: SceneImage first,
        /// Other last.
        /// </summary>
        public enum DownloadPriority
        {
            SceneImage,
            Resource,
            CinemaHall,
            Other
        }
        /// <summary>
        /// Result handed to the callback for in-memory downloads; userdata carries back the task's
        /// param in every outcome, while data is set only on success.
        /// </summary>
        public struct DownLoadResultData
        {
            public WebClientService.DownloadResult ret;
            public System.Object userdata;
            public byte[] data;
        }
        public class DownloadTask
        {
            public string FileName;
            public string DownLoadURL;
            public bool Succeed;
            public long BytesReceived;
            public long BytesToReceive;
            public Action<System.Object> OnDownloadFinish;
            public DownloadPriority Priority;
            /// <summary>
            /// When true, the body is written to FileName and the callback gets a DownloadResult;
            /// when false, the bytes stay in memory and arrive in a DownLoadResultData.
            /// </summary>
            public bool NeedSaveFile = true;
            public System.Object param; // 可以通过param的形式把用户数据带进来， 回调时再回吐出去

            public DownloadTask(string url, 
                                string filename, 
                                DownloadPriority priority,
                                Action<System.Object> OnFinish = null,
                                bool needSave = true,
                                System.Object param = null)
            {
                DownLoadURL = url;
                FileName = filename;
                OnDownloadFinish = OnFinish;
                Succeed = false;
                BytesReceived = 0;
                BytesToReceive = 0;
                Priority = priority;
                NeedSaveFile = needSave;
                this.param = param;
            }
        }

        /// <summary>
        /// A worker sends this key with its id once it is idle again; the service's receiver for it
        /// re-runs Trig.
        /// </summary>
        public const String MessageKeyOnWebClientFree = "MessageKeyOnWebClientFree";

        /// <summary>
        /// Pool size: workers are keyed 0 through 9, and both Trig and Release loop over exactly
        /// this range.
        /// </summary>
        const int mWebClientSize = 10;

        /// <summary>
        /// The constructor is protected, so instances come from Create; it builds the ten workers,
        /// the four queues and their locks before any receiver can call Trig.
        /// </summary>
        protected WebClientService()
        {
            mWebClientDictionery = new Dictionary<int, MyWebClient>();
            for (int i = 0; i < mWebClientSize; ++i)
            {
                mWebClientDictionery.Add(i, new MyWebClient(i));
            }
            mTasksSceneImage = new List<DownloadTask>();
            mTasksResource = new List<DownloadTask>();
            mTasksCinemaHall = new List<DownloadTask>();
            mTasksOther = new List<DownloadTask>();
            mLockTasksSceneImage = new object();
            mLockTasksResource = new object();
            mLockTasksCinemaHall = new object();
            mLockTasksOther = new object();

            // A free worker announces itself under this key, which makes the service dispatch the
            // next queued task.
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageKeyOnWebClientFree, OnWebClientFree);

            // Ties Release to the VRAPP_QUIT event so workers are cancelled and disposed when the
            // app quits.
            VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.VRAPP_QUIT, delegate(System.Object _param) {
                Release();
            }, null, false);

            // Mono, lack of Acceptable Certificate. So just using a deprecate method.
            ServicePointManager.ServerCertificateValidationCallback = MyRemoteCertificateValidationCallback;
        }

        public static WebClientService Create()
        {
            return new WebClientService();
        } 

        /// <summary>
        /// Queues an in-memory SceneImage download with an empty file name, since nothing is saved;
        /// the callback receives a DownLoadResultData whose userdata is param.
        /// </summary>
        public void LoadPosterImageAsync(String url, Action<System.Object> callback, System.Object param)
        {
            DordatorLog.LogError("*******bug 273027********DordaTorDownload, add task, file : " + url);
            DownloadTask task = new DownloadTask(url, string.Empty, DownloadPriority.SceneImage, callback, false, param);
            OnDownloadTask(task);
        }

        public void OnDownloadTask(DownloadTask task)
        {
            // Each priority has its own list and lock, so producers on different priorities do not
            // wait on one another; a value outside these four cases is not queued, though Trig
            // still runs.
            switch (task.Priority)
            {
                case WebClientService.DownloadPriority.SceneImage:
                    lock (mLockTasksSceneImage)
                    {
                        mTasksSceneImage.Add(task);
                    }
                    break;
                case WebClientService.DownloadPriority.Resource:
                    lock (mLockTasksResource)
                    {
                        mTasksResource.Add(task);
                    }
                    break;
                case WebClientService.DownloadPriority.CinemaHall:
                    lock (mLockTasksCinemaHall)
                    {
                        mTasksCinemaHall.Add(task);
                    }
                    break;
                case WebClientService.DownloadPriority.Other:
                    lock (mLockTasksOther)
                    {
                        mTasksOther.Add(task);
                    }
                    break;
            }

            // Tries to dispatch at once; if all ten workers are busy, the task waits until some
            // worker sends MessageKeyOnWebClientFree.
            Trig();
        }

        /// <summary>
        /// Gives each idle worker at most one task, taken from the first non-empty queue in
        /// priority order. Example: with 3 idle workers, 1 SceneImage and 5 Resource tasks queued,
        /// the first idle worker takes the SceneImage task and the next two take the first two
        /// Resource tasks, leaving three Resource tasks queued.
        /// </summary>
        private void Trig()
        {
            for (int i = 0; i < mWebClientSize; ++i)
            {
                MyWebClient client;
                mWebClientDictionery.TryGetValue(i, out client);
                if (client != null && client.Downloading() == false)
                {
                    lock (mLockTasksSceneImage)
                    {
                        if (mTasksSceneImage.Count > 0)
                        {
                            // Taking index 0 makes each queue first-in first-out; Remove then
                            // deletes the first matching reference, which is this same element.
                            DownloadTask task = mTasksSceneImage[0];
                            client.SetCurrentTask(task);
                            mTasksSceneImage.Remove(task);
                            // continue moves on to the next worker, so this one gets no second
                            // task from a lower queue.
                            continue;
                        }
                    }

                    lock (mLockTasksResource)
                    {
                        if (mTasksResource.Count > 0)
                        {
                            DownloadTask task = mTasksResource[0];
                            client.SetCurrentTask(task);
                            mTasksResource.Remove(task);
                            continue;
                        }
                    }

                    lock (mLockTasksCinemaHall)
                    {
                        if (mTasksCinemaHall.Count > 0)
                        {
                            DownloadTask task = mTasksCinemaHall[0];
                            client.SetCurrentTask(task);
                            mTasksCinemaHall.Remove(task);
                            continue;
                        }
                    }

                    lock (mLockTasksOther)
                    {
                        if (mTasksOther.Count > 0)
                        {
                            DownloadTask task = mTasksOther[0];
                            client.SetCurrentTask(task);
                            mTasksOther.Remove(task);
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a queued, not yet dispatched task by exact URL, searching in the same priority
        /// order as Trig, and returns the first match or null; tasks already handed to a worker are
        /// no longer in these lists.
        /// </summary>
        private DownloadTask GetTask(String url)
        {
            DownloadTask task = null;

            task = mTasksSceneImage.Find(delegate(DownloadTask _task) { return url == _task.DownLoadURL; });
            if (task == null)
            {
                task = mTasksResource.Find(delegate(DownloadTask _task) { return url == _task.DownLoadURL; });
            }
            if (task == null)
            {
                task = mTasksCinemaHall.Find(delegate(DownloadTask _task) { return url == _task.DownLoadURL; });
            }
            if (task == null)
            {
                task = mTasksOther.Find(delegate(DownloadTask _task) { return url == _task.DownLoadURL; });
            }

            return task;
        }

        /// <summary>
        /// The payload, a worker id, is ignored; all workers are rescanned.
        /// </summary>
        void OnWebClientFree(System.Object msg)
        {
            Trig();
        }

        /// <summary>
        /// Cancels and disposes every worker's WebClient, then empties the pool and all four
        /// queues; queued tasks are dropped without their callbacks being called.
        /// </summary>
        void Release()
        {
            for (int i = 0; i < mWebClientSize; ++i)
            {
                MyWebClient client;
                mWebClientDictionery.TryGetValue(i, out client);
                client.Release();
            }
            mWebClientDictionery.Clear();
            mTasksSceneImage.Clear();
            mTasksResource.Clear();
            mTasksCinemaHall.Clear();
            mTasksOther.Clear();
        }

        /// <summary>
        /// Assigned to ServicePointManager, so it decides for every HTTPS request in the process. A
        /// name mismatch or a missing certificate gives false; any other error leads to a walk over
        /// the chain status entries, where each entry other than RevocationStatusUnknown triggers a
        /// rebuild with online revocation checks across the whole chain, a one-minute retrieval
        /// timeout and unknown-revocation results ignored, and a failed rebuild makes the result
        /// false. A chain whose only status is RevocationStatusUnknown is therefore accepted.
        /// </summary>
        public bool MyRemoteCertificateValidationCallback(System.Object sender,
                                                            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                                                            System.Security.Cryptography.X509Certificates.X509Chain chain,
                                                            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            bool result = true;

            // A certificate for another host, or no certificate at all, is never accepted.
            if ((sslPolicyErrors & (System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch | System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable)) != System.Net.Security.SslPolicyErrors.None)
            {
                return false;
            }

            // If there are errors in the certificate chain,
            // look at each error to determine the cause.
            if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
            {
                // Example: with statuses [RevocationStatusUnknown, UntrustedRoot], the first entry
                // is skipped and the second triggers Build; if Build returns false, the method
                // returns false.
                for (int i = 0; i < chain.ChainStatus.Length; i++)
                {
                    if (chain.ChainStatus[i].Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.RevocationStatusUnknown)
                    {
                        chain.ChainPolicy.RevocationFlag = System.Security.Cryptography.X509Certificates.X509RevocationFlag.EntireChain;
                        chain.ChainPolicy.RevocationMode = System.Security.Cryptography.X509Certificates.X509RevocationMode.Online;
                        chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                        chain.ChainPolicy.VerificationFlags = System.Security.Cryptography.X509Certificates.X509VerificationFlags.IgnoreEndRevocationUnknown
                                                            | System.Security.Cryptography.X509Certificates.X509VerificationFlags.IgnoreCtlSignerRevocationUnknown
                                                            | System.Security.Cryptography.X509Certificates.X509VerificationFlags.IgnoreCertificateAuthorityRevocationUnknown
                                                            | System.Security.Cryptography.X509Certificates.X509VerificationFlags.IgnoreRootRevocationUnknown;
                        // The explicit cast throws InvalidCastException if the certificate is not
                        // an X509Certificate2 instance.
                        bool chainIsValid = chain.Build((System.Security.Cryptography.X509Certificates.X509Certificate2)certificate);
                        if (!chainIsValid)
                        {
                            result = false;
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// One pooled worker that wraps a WebClient and holds at most one task at a time.
        /// </summary>
        public class MyWebClient
        {
            public MyWebClient(int clientId)
            {
                mClient = new WebClient();
                mClientId = clientId;
                // Appends the id, so worker 3 listens on "MessageKeyOnDownloadFinish3"; each
                // worker gets its own key, routed to its own OnDownloadFinish.
                MessageKeyOnDownloadFinish += clientId;

                VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageKeyOnDownloadFinish, OnDownloadFinish);
            }

            public void Release()
            {
                mClient.CancelAsync();
                mClient.Dispose();
            }

            public bool Downloading()
            {
                return mIsDownloading;
            }

            /// <summary>
            /// Returns false without change if a task is already held; otherwise it marks the
            /// worker busy before starting, so a Downloading check made after this returns sees the
            /// worker as taken.
            /// </summary>
            public bool SetCurrentTask(DownloadTask task)
            {
                if (mCurrentTask != null)
                {
                    return false;
                }
                mIsDownloading = true;
                mCurrentTask = task;
                StartDownload();
                return true;
            }

            /// <summary>
            /// Only nulls the task; mIsDownloading is reset separately by OnDownloadFinish right
            /// after this call.
            /// </summary>
            public void ClearCurrentTask()
            {
                if (mCurrentTask == null)
                {
                    return;
                }
                mCurrentTask = null;
            }

            /// <summary>
            /// Both branches queue a blocking download on the thread pool service and read
            /// mCurrentTask inside the delegate, so the task must stay set until OnDownloadFinish
            /// clears it.
            /// </summary>
            void StartDownload()
            {
                DordatorLog.Log("WebClientService::StartDownload: " + mCurrentTask.DownLoadURL);

                if (mCurrentTask != null)
                {
                    if (mCurrentTask.NeedSaveFile)
                    {
                        VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.AssetDownload,
                            // User Task
                            delegate(System.Object param)
                            {
                                DordatorLog.Log("WebClientService::DownloadFile: " + mCurrentTask.DownLoadURL);
                                DownloadResult ret = DownloadResult.DownloadFailed;
                                try
                                {
                                    Stream remoteStream = this.mClient.OpenRead(new System.Uri(mCurrentTask.DownLoadURL));
                                    // A missing Content-Length header reads as null, which
                                    // Convert.ToInt64 turns into 0, so any non-empty body then
                                    // passes the length check below.
                                    Int64 contentLength = Convert.ToInt64(this.mClient.ResponseHeaders["Content-Length"]);

                                    byte[] array;
                                    using (remoteStream)
                                    {
                                        array = ReadFully(remoteStream);
                                    }
                                    int totalRead = array.Length;

                                    // Example: with a header of 5000, reading 5000 bytes writes
                                    // the file, while reading 4096 fails and writes nothing; an
                                    // empty body always fails.
                                    if (array.Length > 0 && totalRead >= contentLength)
                                    {
                                        // Any existing file at the path is removed before
                                        // FileMode.Create writes the new content.
                                        if (File.Exists(mCurrentTask.FileName))
                                        {
                                            File.Delete(mCurrentTask.FileName);
                                        }

                                        FileStream localFileStream = new FileStream(mCurrentTask.FileName, FileMode.Create, FileAccess.Write);
                                        localFileStream.Write(array, 0, array.Length);
                                        localFileStream.Flush();
                                        localFileStream.Close();

                                        ret = DownloadResult.DownloadSucceed;
                                    }
                                    else
                                    { 
                                        ret = DownloadResult.DownloadFailed;
                                    }

                                }
                                catch (System.Exception)
                                {
                                    // Deletes whatever is at FileName after an exception,
                                    // including a copy that existed before this download started.
                                    if (File.Exists(mCurrentTask.FileName))
                                    {
                                        File.Delete(mCurrentTask.FileName);
                                    }
                                    ret = DownloadResult.DownloadFailed;
                                }
                                // This boxed DownloadResult becomes the result passed to
                                // OnThreadPoolFinish.
                                return ret;
                            },
                            // Finish Task
                            OnThreadPoolFinish,
                            "WebClientService::DownloadFile",
                            null);
                    }
                    else
                    {
                        // File that only exits in memory.
                        ThreadPoolType type;
                        // Poster images go to the PosterImage pool type, and all other in-memory
                        // tasks share AssetDownload with the file downloads.
                        if (mCurrentTask.Priority == DownloadPriority.SceneImage)
                        {
                            type = ThreadPoolType.PosterImage;
                        }
                        else
                        {
                            type = ThreadPoolType.AssetDownload;
                        }

                        VRServiceManager.GetThreadPoolManagerService().QueueUserTask(type,
                            // User Task
                            delegate (System.Object param)
                            {
                                DordatorLog.Log("WebClientService::DownloadData" + mCurrentTask.DownLoadURL);
                                DownLoadResultData userdata;
                                userdata = new DownLoadResultData();
                                
                                try
                                {
                                    Stream remoteStream = this.mClient.OpenRead(new System.Uri(mCurrentTask.DownLoadURL));
                                    Int64 contentLength = Convert.ToInt64(this.mClient.ResponseHeaders["Content-Length"]);

                                    byte[] array;
                                    using (remoteStream)
                                    {
                                        array = ReadFully(remoteStream);
                                    }
                                    int totalRead = array.Length;
                                    // The same completeness rule as the file branch: a non-empty
                                    // body at least as long as the declared length.
                                    if (array.Length > 0 && totalRead >= contentLength)
                                    {
                                        userdata.userdata = mCurrentTask.param;
                                        userdata.ret = DownloadResult.DownloadSucceed;
                                        userdata.data = array;
                                    }
                                    else
                                    {
                                        userdata.userdata = mCurrentTask.param;
                                        userdata.ret = DownloadResult.DownloadFailed;
                                        DordatorLog.LogError("WebClientService::DownloadData Failed, bytes not match." + mCurrentTask.DownLoadURL);
                                    }
                                }
                                catch (Exception e)
                                {
                                    DordatorLog.LogError("WebClientService::DownloadData Failed, exception occur." + mCurrentTask.DownLoadURL);
                                    DordatorLog.LogError("WebClientService::DownloadData: " + e);
                                    userdata.userdata = mCurrentTask.param;
                                    userdata.ret = DownloadResult.DownloadFailed;
                                }
                                return userdata;
                            },
                            // Finish Task
                            OnThreadPoolFinish,
                            "WebClientService::DownloadData",
                            null);
                    }
                }
            }

            /// <summary>
            /// Copies the stream into memory in 16 KiB chunks until Read returns 0, so the whole
            /// body is held in memory; an empty stream yields an empty array.
            /// </summary>
            public static byte[] ReadFully(Stream input)
            {
                using (MemoryStream result = new MemoryStream())
                {
                    byte[] buffer = new byte[16 * 1024];
                    int nRead;
                    while ((nRead = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        result.Write(buffer, 0, nRead);
                    }
                    return result.ToArray();
                }
            }

            /// <summary>
            /// Completion handler for both branches; handle and status are ignored, and the result
            /// (a DownloadResult or a DownLoadResultData) is forwarded.
            /// </summary>
            void OnThreadPoolFinish(VRThreadPool.ClientHandle handle, VRThreadPool.TaskStatus status, System.Object result)
            {
                OnDownloadFinish(result);
            }

            /// <summary>
            /// Final step of every download, and also the receiver for this worker's own message
            /// key. The callback runs first, then the task is cleared and the worker is marked idle
            /// and announced, so Trig can give this worker new work only after the callback has
            /// returned.
            /// </summary>
            public void OnDownloadFinish(System.Object msg)
            {
                DordatorLog.LogError("*******bug 273027********WebClientService::OnDownloadFinish: " + msg);

                if (mCurrentTask.OnDownloadFinish != null)
                {
                    mCurrentTask.OnDownloadFinish(msg);
                }
                ClearCurrentTask();
                mIsDownloading = false;
                // The payload is this worker's id; the service's OnWebClientFree ignores it and
                // rescans the whole pool.
                VRServiceManager.GetMessageService().SendMessage(MessageKeyOnWebClientFree, mClientId);
            }

            private String MessageKeyOnDownloadFinish = "MessageKeyOnDownloadFinish";

            private WebClient mClient;
            /// <summary>
            /// Written by SetCurrentTask and ClearCurrentTask and read from the thread-pool
            /// delegates, hence volatile.
            /// </summary>
            private volatile DownloadTask mCurrentTask;
            private int mClientId;
            /// <summary>
            /// The busy flag Trig checks; set in SetCurrentTask and cleared in OnDownloadFinish.
            /// </summary>
            private bool mIsDownloading;
        }

        /// <summary>
        /// The worker pool, keyed by id from 0 to mWebClientSize minus 1.
        /// </summary>
        Dictionary<int, MyWebClient> mWebClientDictionery;

        /// <summary>
        /// One queue per priority, drained head first by Trig; each is guarded by the matching lock
        /// object below.
        /// </summary>
        List<DownloadTask> mTasksSceneImage;
        List<DownloadTask> mTasksResource;
        List<DownloadTask> mTasksCinemaHall;
        List<DownloadTask> mTasksOther;

        object mLockTasksSceneImage;
        object mLockTasksResource;
        object mLockTasksCinemaHall;
        object mLockTasksOther;
    }
}
