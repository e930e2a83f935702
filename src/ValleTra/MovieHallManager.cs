/*
 * Keeps a local cache of movie hall images: a JSON index file plus one jpg per hall id in the
 * resources storage folder. Init loads the index and waits for the start-download message. The
 * first such message queries the TV API and merges the returned halls into m_HallInfoDic: new ids
 * are added, ids whose URL changed are replaced, and ids no longer listed are dropped. Missing
 * images are then downloaded one at a time through mMovieHallInfoList, whose head is the download
 * in flight. Each success is announced by message with its id, and the index is rewritten once the
 * queue empties.
 */
using LitJson;
using ValleTra;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace ValleTra
{
    public class MovieHallManager
    {
        /// <summary>
        /// Static, so it is shared by every instance; it is set on the first start-download message
        /// and never reset, so the hall list is fetched at most once per process.
        /// </summary>
        private static bool bInitial = false;

        private uint mHallCount;
        private string mFilePath;
        private string mHallFileName;
        private JsonData mSavedJData;

        /// <summary>
        /// Download queue; while mDownloading is true, index 0 is the hall whose download is in
        /// flight and whose result OnDownloadFinish will receive.
        /// </summary>
        private List<MovieHallInfo> mMovieHallInfoList = new List<MovieHallInfo>();
        private Dictionary<string, MovieHallInfo> m_HallInfoDic
            = new Dictionary<string, MovieHallInfo>();

        /// <summary>
        /// Ids the service reported in the current query; used only as a key set to decide which
        /// cached ids have expired.
        /// </summary>
        private Dictionary<string, MovieHallInfo> m_newDataDic
            = new Dictionary<string, MovieHallInfo>();

        private string mStrID                              = string.Empty;
        private bool   mDownloading                        = false;
        /// <summary>
        /// An image file smaller than this many bytes counts as not downloaded.
        /// </summary>
        private int    iMinFileSize                        = 1024;
		/// <summary>
		/// Query suffix for every download URL; InitialJsonInfo appends the platform id to it, and
		/// AddHallInfo and the URL comparison in GetAllDownloadInfo both build URLs with the same
		/// suffix, so unchanged URLs compare equal.
		/// </summary>
		private string strURLappend                        = "?ppid=";

        public MovieHallManager()
        {
        }

        public static bool IsInitial()
        {
            return bInitial;
        }

        /// <summary>
        /// Must run before any other member: it sets mFilePath, which every file name is built
        /// from, fills m_HallInfoDic from the saved index, and only then registers for the
        /// start-download message.
        /// </summary>
        public void Init()
        {
            mFilePath =
                VRServiceManager.GetSystemInfoService().
                GetLocalStoragePathByModuleType(SystemInfoService.LocalStorageType.Resources)
                + Path.DirectorySeparatorChar;
            mHallFileName = mFilePath + "MovieHall.json";

            InitialJsonInfo();

            VRServiceManager.GetMessageService().RegisterMessageReceiver
                (MessageServiceKeys.OnStartDownLoadResources,
                new MessageService.MessageReceiver(StartDownloadMovieHall));
        }

        private void StartDownloadMovieHall(object obj)
        {
            // Later start-download messages are ignored, even if they reach another instance,
            // because the flag is static.
            if (bInitial == true)
            {
                return;
            }
            bInitial = true;
            DordatorLog.LogKeyInfo("MovieHallManager::StartDownloadMovieHall");
            Download();
        }

        private void Download()
        {
            VRServiceManager.GetTVApiService().QueryMovieHallAbstractList(QueryMovieHallCB);
        }

        /// <summary>
        /// Runs once the hall list query completes: the merge must finish first so the download
        /// pass sees the final set of entries.
        /// </summary>
        private void QueryMovieHallCB()
        {
            DordatorLog.LogKeyInfo("MovieHallManager::QueryMovieHallCB");
            GetAllDownloadInfo();
            StartDownloadTextures();
        }

        /// <summary>
        /// Example: a 700-byte MovieHall_42.jpg exists but is below the 1024-byte minimum, so this
        /// returns false and the hall is treated as missing.
        /// </summary>
        public bool CheckDownloadFileExist(string fileID)
        {
            string fileName = mFilePath + "MovieHall_" + fileID + ".jpg";
            if (File.Exists(fileName))
            {
                FileInfo tFileInfo = new FileInfo(fileName);
                if (tFileInfo.Length < iMinFileSize)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        private void RemoveExpireData()
        {
            // Keys are copied to an array first because removing from a Dictionary while
            // enumerating it throws InvalidOperationException.
            string[] Keys = new string[m_HallInfoDic.Keys.Count];
            m_HallInfoDic.Keys.CopyTo(Keys, 0);
            foreach (string key in Keys)
            {
                if (!m_newDataDic.ContainsKey(key))
                {
                    DordatorLog.Log("Remove the expire one " + key);
                    m_HallInfoDic.Remove(key);
                }
            }
        }

        /// <summary>
        /// For a duplicate id in the service list, the first occurrence is kept and later ones are
        /// ignored.
        /// </summary>
        private void SaveNewData(qv_movie_hall_abstract movieInfo)
        {
            MovieHallInfo info = new MovieHallInfo();
            if (!m_newDataDic.ContainsKey(StringUtil.GetString(movieInfo.id)))
            {
                info.strID = StringUtil.GetString(movieInfo.id);
                info.bDownloaded = false;
                info.strHallDownloadURL = StringUtil.GetString(movieInfo.url);
                info.openMainColor      = movieInfo.openMainColor;
                info.closeMainColor     = movieInfo.closeMainColor;
                m_newDataDic.Add(info.strID, info);
            }
        }

        private void InitialJsonInfo()
        {
            MovieHallInfo info = new MovieHallInfo();
            // The platform id is appended to the suffix here, before any URL is built or compared.
            strURLappend = strURLappend + PlatformManager.GetPTID(VrApi.GetVrApi().Uuid);
            m_HallInfoDic.Clear();
            m_newDataDic.Clear();

            mSavedJData = UnityEngine.Util.GetJsonDatas(mHallFileName);
            if (mSavedJData != null)
            {
                for (int i = 0; i < mSavedJData.Count; i++)
                {
                    try
                    {

                        // A missing key or a value of the wrong type throws here, which sends
                        // control to the catch block.
                        info.strID = (string)mSavedJData[i]["strID"];

                        info.strHallDownloadURL
                            = (string)mSavedJData[i]["strHallDownloadURL"];

                        // The saved flag is kept only if the jpg is still on disk and at least
                        // iMinFileSize bytes, so a deleted or truncated image is downloaded again.
                        info.bDownloaded = (bool)mSavedJData[i]["bDownloaded"]
                            && CheckDownloadFileExist(info.strID);

                        // Every entry loaded from the index gets a fresh budget of three download
                        // attempts.
                        info.iDownloadRetry = 3;
                        // Color fields are optional; both keys must be present for either one to
                        // be read.
                        if (mSavedJData[i].Keys.Contains("openMainColor") &&
                            mSavedJData[i].Keys.Contains("closeMainColor"))
                        {
                            info.openMainColor = (string)mSavedJData[i]["openMainColor"];
                            info.closeMainColor = (string)mSavedJData[i]["closeMainColor"];
                        }
                    }
                    catch (Exception)
                    {
                        DordatorLog.LogError("MovieHallManager::InitialJson failed.");
                        // The index file is deleted and loading stops at the first bad entry.
                        // Entries already added stay in m_HallInfoDic, and the rest are lost until
                        // the next save rewrites the file.
                        if (File.Exists(mHallFileName))
                        {
                             File.Delete(mHallFileName);
                        }
                        mSavedJData = new JsonData();
                        mSavedJData.SetJsonType(JsonType.Array);
                        return;
                    }
                    m_HallInfoDic.Add(info.strID, info);
                }

            }
            else
            {
                mSavedJData = new JsonData();
                mSavedJData.SetJsonType(JsonType.Array);
            }
        }

        /// <summary>
        /// Rebuilds the queue from every entry not yet marked downloaded, so halls that earlier ran
        /// out of retries get three new attempts in each pass.
        /// </summary>
        public void StartDownloadTextures()
        {
            mMovieHallInfoList.Clear();

            // 1. get download list.
            foreach (KeyValuePair<string, MovieHallInfo> kvp in m_HallInfoDic)
            {
                if (!kvp.Value.bDownloaded)
                {
                    mMovieHallInfoList.Add(kvp.Value);
                }
            }

            if (mMovieHallInfoList.Count != 0)
            {
                // Only the head is started here; each later download is chained from
                // OnDownloadFinish.
                StartDownLoadTexture(mMovieHallInfoList[0]);
            }
            else
            {
                // With nothing to download, the index is saved right away so the merge result from
                // GetAllDownloadInfo is persisted.
                SaveToJasonFile();
            }
        }

        private void StartDownLoadTexture(MovieHallInfo info)
        {
            DordatorLog.LogKeyInfo("MovieHallManager::StartDownLoadTexture: " + info.strID);
            // Moves this hall to the head of the queue, or just behind a running download, so each
            // completion callback matches index 0.
            string strDefFileName = mFilePath + "MovieHall_" + info.strID + ".jpg";
            info.fileName = strDefFileName;
            // The hall is already being downloaded, so the queue is left as it is.
            if (mDownloading && mMovieHallInfoList.Count > 0
                && mMovieHallInfoList[0].strID == info.strID)
            {
                return;
            }

            //可能存在没下载完的，先移除
            for (int i = 0; i < mMovieHallInfoList.Count; i++)
            {
                if (mMovieHallInfoList[i].strID == info.strID)
                {
                    mMovieHallInfoList.RemoveAt(i);
                    break;
                }
            }
            //下载顺序重新调整
            if (mDownloading && mMovieHallInfoList.Count > 0)
            {
                mMovieHallInfoList.Insert(1, info);
                return;
            }
            // If nothing is running, the hall goes to the head and its download starts at once.
            mMovieHallInfoList.Insert(0, info);
            mDownloading = true;

            // A download task is started only when none is running. OnDownloadFinish assumes the
            // finished task belongs to the queue head.
            VRServiceManager.GetWebClientService().OnDownloadTask(
                new WebClientService.DownloadTask(
                    info.strHallDownloadURL,
                    strDefFileName,
                    WebClientService.DownloadPriority.CinemaHall,
                    OnDownloadFinish,
                    true,
                    null)
            );
        }

        /// <summary>
        /// Calls whose argument is not a DownloadResult are ignored and leave mDownloading as it
        /// is.
        /// </summary>
        private void OnDownloadFinish(object obj)
        {
            if (obj is WebClientService.DownloadResult)
            {
                if (mMovieHallInfoList.Count <= 0)
                {
                    mDownloading = false;
                    return;
                }

                WebClientService.DownloadResult result = (WebClientService.DownloadResult)obj;
                if (result == WebClientService.DownloadResult.DownloadFailed)
                {
                    DordatorLog.LogKeyInfo("MovieHallManager::OnDownloadFinish: download failed.");
                    MovieHallInfo firstInfo = mMovieHallInfoList[0];
                    // Retry example: the budget of 3 drops to 2 and then 1, and each time the hall
                    // is re-added at the tail; at the third failure it reaches 0 and is dropped
                    // from the queue, still marked not downloaded.
                    firstInfo.iDownloadRetry--;
                    if (firstInfo.iDownloadRetry > 0)
                    {
                        mMovieHallInfoList.Add(firstInfo);
                    }
                    mMovieHallInfoList.RemoveAt(0);
                }
                else
                {
                    MovieHallInfo firstInfo = mMovieHallInfoList[0];
                    mStrID = firstInfo.strID;
                    firstInfo.bDownloaded = true;
                    // The updated info is written back into the dictionary under its id, so the
                    // saved index records the image as downloaded.
                    m_HallInfoDic[firstInfo.strID] = firstInfo;

                    DordatorLog.LogKeyInfo("MovieHallManager::OnDownloadFinish: download succeed.");
                    // The success message is sent later through a timer; mStrID carries the id
                    // until SendLoadedMsg sends it and clears it.
                    ScriptManager.GetInstance().TimerMgr.RegisterTimer(new TimerOut(SendLoadedMsg, 1));
                    mMovieHallInfoList.RemoveAt(0);
                }
            }
            else
            {
                return;
            }

            // Starts the new head directly, keeping mDownloading true, so StartDownLoadTexture
            // never starts a second download at the same time.
            if (mMovieHallInfoList.Count != 0)
            {
                MovieHallInfo newInfo = mMovieHallInfoList[0];
                string strDefFileName = mFilePath + "MovieHall_" + mMovieHallInfoList[0].strID + ".jpg";
                newInfo.fileName = strDefFileName;
                mMovieHallInfoList[0] = newInfo;
                VRServiceManager.GetWebClientService().OnDownloadTask(
                    new WebClientService.DownloadTask(
                        mMovieHallInfoList[0].strHallDownloadURL,
                        strDefFileName,
                        WebClientService.DownloadPriority.CinemaHall,
                        OnDownloadFinish,
                        true,
                        null)
                );
            }
            else
            {
                // The queue is empty: downloading stops and the index is rewritten with the latest
                // flags.
                mDownloading = false;
                SaveToJasonFile();
            }
        }

        /// <summary>
        /// Serializes the whole m_HallInfoDic, including the downloaded flags, retry counts and
        /// colors, into the index file that InitialJsonInfo reads.
        /// </summary>
        private void SaveToJasonFile()
        {
            string sb = LitJson.JsonMapper.ToJson(m_HallInfoDic);
            DordatorLog.Log("the MovieHall dict is " + sb);
            if (File.Exists(mHallFileName))
            {
                File.Delete(mHallFileName);
            }
            // FileMode.CreateNew throws if the file exists, which is why any old file is deleted
            // first.
            FileStream fs = new FileStream(mHallFileName, FileMode.CreateNew, FileAccess.Write);
            Byte[] info = Encoding.ASCII.GetBytes(sb);
            fs.Write(info, 0, info.Length);
            fs.Flush();
            fs.Close();
        }

        private void SendLoadedMsg()
        {
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnMovieHallTexDownloaded, mStrID);
            mStrID = string.Empty;
        }
        public bool IsMovieHall(string strID)
        {
            // Null or empty ids give false without touching the dictionary.
            return StringUtil.IsEmpty(strID) ? false : m_HallInfoDic.ContainsKey(strID);
        }

        /// <summary>
        /// Returns true whenever the id is known, even when no texture was loaded and a download
        /// was queued instead; callers must check tex for null.
        /// </summary>
        public bool GetTextureByID(string strID, out Texture2D tex)
        {
            DordatorLog.LogKeyInfo("MovieHallManager::GetTextureByID: " + strID);
            tex = null;
            if (!IsMovieHall(strID))
            {
                DordatorLog.LogKeyInfo("MovieHallManager::GetTextureByID: movie hall id invalid!!!");
                return false;
            }

            string fileName = mFilePath + "MovieHall_" + strID + ".jpg";
            if (m_HallInfoDic[strID].bDownloaded
                && CheckDownloadFileExist(strID))
            {
                DordatorLog.LogKeyInfo("MovieHallManager::LoadTextureFromFile: " + fileName);
                // Reads and decodes the file on the calling thread; the 512 by 512 size is only
                // the initial size.
                LoadTextureFromFile(fileName, out tex, 512, 512);
            }
            else
            {
                // The image is missing or too small, so its download is queued ahead of the other
                // halls and tex stays null.
                MovieHallInfo info = m_HallInfoDic[strID];
                info.fileName = fileName;
                m_HallInfoDic[strID] = info;
                StartDownLoadTexture(m_HallInfoDic[strID]);
                DordatorLog.Log("MovieHallManager::StartDownLoadTexture: " + info.strHallDownloadURL);
            }

            return true;
        }


        /// <summary>
        /// Decodes through the native image service and reports the texture through the callback; a
        /// missing image is reported as failure and its download is queued.
        /// </summary>
        public void GetTextureByID(string strID, Action<bool, Texture> callback)
        {
            DordatorLog.LogKeyInfo("MovieHallManager::GetTextureByID: " + strID);

            if (!IsMovieHall(strID))
            {
                DordatorLog.LogKeyInfo("MovieHallManager::GetTextureByID: movie hall id invalid!!!");
                callback(false, null);
                return;
            }

            string fileName = mFilePath + "MovieHall_" + strID + ".jpg";
            if (m_HallInfoDic[strID].bDownloaded
                && CheckDownloadFileExist(strID))
            {
                DordatorLog.LogKeyInfo("MovieHallManager::LoadTextureFromFile: " + fileName);
                VRServiceManager.GetNativeImageDecodeService().DecodeImage(
                    fileName, 
                    (int ret, Texture tex, object param) => {
                        // A nonzero result code or a null texture is reported to the caller as
                        // failure.
                        if (ret == 0 && tex != null)
                        {
                            callback(true, tex);
                        }
                        else
                        {
                            callback(false, null);
                        }

                    }, null, 0, TextureFormat.ARGB32, false, false);

                return;
            }
            else
            {
                // The callback reports failure at once; the OnMovieHallTexDownloaded message
                // carries the id once the image is on disk.
                callback(false, null);
                MovieHallInfo info = m_HallInfoDic[strID];
                info.fileName = fileName;
                m_HallInfoDic[strID] = info;
                StartDownLoadTexture(m_HallInfoDic[strID]);
                DordatorLog.Log("MovieHallManager::StartDownLoadTexture: " + info.strHallDownloadURL);
            }
        }
        public void LoadTextureFromFile(string filename, out Texture2D tex2D, int texSizeX, int texSizyY)
        {
            //创建文件读取流
            FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            fileStream.Seek(0, SeekOrigin.Begin);
            //创建文件长度缓冲区
            byte[] bytes = new byte[fileStream.Length];
            //读取文件
            fileStream.Read(bytes, 0, (int)fileStream.Length);
            //释放文件读取流
            fileStream.Close();
            fileStream.Dispose();
            fileStream = null;
            //创建Texture
            tex2D = new Texture2D(texSizeX, texSizyY, TextureFormat.RGB24, false, false);
            // LoadImage resizes the texture to the image's own size, and passing true makes the
            // pixel data unreadable from script afterwards.
            tex2D.LoadImage(bytes, true);
        }

        /// <summary>
        /// Clears the downloaded flag so the next texture request queues a new download; the change
        /// reaches the index file only at the next save.
        /// </summary>
        public void markTexureNotExistByID(string strID)
        {
            if (m_HallInfoDic.ContainsKey(strID))
            {
                MovieHallInfo info = new MovieHallInfo();
                info = m_HallInfoDic[strID];
                info.bDownloaded = false;
                m_HallInfoDic[strID] = info;
            }
            else
            {
                DordatorLog.Log("MovieHall the strID " + strID + " not exist");
            }
        }

        /// <summary>
        /// Returns true if any known hall lacks its image; an empty dictionary gives false.
        /// </summary>
        public bool bHasUnDownloadFile()
        {
            foreach (KeyValuePair<string, MovieHallInfo> kvp in m_HallInfoDic)
            {
                if (kvp.Value.bDownloaded == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Merges the service's hall list into m_HallInfoDic using the count and per-index calls of
        /// the TV API; it runs after the abstract list query has completed.
        /// </summary>
        public void GetAllDownloadInfo()
        {
            qv_count hallCount = new qv_count();
            qv_movie_hall_abstract hallAbstract = new qv_movie_hall_abstract();
            MovieHallInfo oneInfo = new MovieHallInfo();

            VRServiceManager.GetTVApiService().GetMovieHallAbstractCount(out hallCount);
            // A count of zero leaves mHallCount at its previous value, so the loop reuses the last
            // known count.
            if (hallCount.count != 0)
            {
                mHallCount = hallCount.count;
            }
            else
            {
                DordatorLog.LogKeyInfo("GetAllDownloadInfo failed, we got nothing");
            }

            for (uint i = 0; i < mHallCount; ++i)
            {
                if (VRServiceManager.GetTVApiService().
                    GetMovieHallAbstract(i, out hallAbstract) == 0)
                {
                    SaveNewData(hallAbstract);
                    // New ids are added with bDownloaded false, so the following download pass
                    // fetches their images.
                    if (!m_HallInfoDic.ContainsKey(StringUtil.GetString(hallAbstract.id)))
                    {
                        AddHallInfo(hallAbstract);
                    }
                    else
                    {
                        DordatorLog.LogKeyInfo("We already have the Index number: " + oneInfo.strID + ".");
                        string oldUrl = m_HallInfoDic[StringUtil.GetString(hallAbstract.id)].strHallDownloadURL;
                        // The new URL is built with the same suffix as the stored one, so only a
                        // real change at the service counts as different.
                        string newUrl = StringUtil.GetString(hallAbstract.url) + strURLappend;
                        if (oldUrl != newUrl)
                        {
                            // Replacing the entry resets bDownloaded to false and the retry budget
                            // to three, so the image is downloaded again from the new URL.
                            m_HallInfoDic.Remove(StringUtil.GetString(hallAbstract.id));
                            AddHallInfo(hallAbstract);
                        }
                        continue;
                    }
                }
                else
                {
                    DordatorLog.LogKeyInfo("GetMovieHallAbstract number:" + i + " failed");
                    continue;
                }
            }
            // Runs after the loop so m_newDataDic holds every id the service returned. If it
            // returned none, the cached entries are kept.
            if (m_newDataDic.Count != 0)
            {
                // Drops every cached id that the service no longer lists.
                RemoveExpireData();
            }
        }
        /// <summary>
        /// Returns an empty string for an unknown id.
        /// </summary>
        public string GetOpenColor(string strID)
        {
            if (!m_HallInfoDic.ContainsKey(strID))
            {
                return string.Empty;
            }
            return m_HallInfoDic[strID].openMainColor;
        }

        public string GetCloseColor(string strID)
        {
            if (!m_HallInfoDic.ContainsKey(strID))
            {
                return string.Empty;
            }
            return m_HallInfoDic[strID].closeMainColor;
        }

        private void AddHallInfo(qv_movie_hall_abstract movieInfo)
        {
            // Halls without a URL are never added, so IsMovieHall reports them as unknown.
            if (movieInfo.url == null || movieInfo.url.Length == 0)
            {
                return;
            }
            MovieHallInfo info = new MovieHallInfo();
            info.strID = StringUtil.GetString(movieInfo.id);
            info.bDownloaded = false;
            info.strHallDownloadURL = StringUtil.GetString(movieInfo.url) + strURLappend;
            info.iDownloadRetry = 3;
            info.openMainColor = movieInfo.openMainColor;
            info.closeMainColor = movieInfo.closeMainColor;
            m_HallInfoDic.Add(info.strID, info);
        }
    }
}
