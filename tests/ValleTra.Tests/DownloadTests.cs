using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using ValleTra;
using ValleTra.ThreeD;
using ValleTra.ThreeD.Widgets;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;
using Xunit;
using Status = ValleTra.VideoDownloadService.VideoDownloadTaskStatus;

namespace ValleTra.Tests
{
    /// <summary>
    /// Downloads from a file server on 127.0.0.1, the download panel, local videos and image
    /// decoding.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>
        /// Serves FileSize bytes for any path, slowly and from a Range start; records the ranges.
        /// </summary>
        private sealed class FileServer : IDisposable
        {
            /// <summary>
            /// 1 &lt;&lt; 20 is 1,048,576 bytes. At 16 KiB per write and 15 ms per sleep, a full
            /// file takes 64 writes, about 0.96 s, slow enough to pause a download part-way.
            /// </summary>
            public const int FileSize = 1 << 20;
            public readonly string Url;
            public readonly List<string> Ranges = new List<string>();
            private readonly HttpListener mListener;
            /// <summary>
            /// The previous value is read when the server is built, so Dispose can put it back,
            /// including null.
            /// </summary>
            private readonly string mOldUrl = Environment.GetEnvironmentVariable(VideoDownloadService.DownloadUrlEnvKey);

            public FileServer()
            {
                mListener = App.Listen("/dl", out Url);
                new Thread(Serve) { IsBackground = true }.Start();
                // The variable is set only after the listener is up and the accept thread has
                // started, so the download service never gets a URL with nothing behind it.
                Environment.SetEnvironmentVariable(VideoDownloadService.DownloadUrlEnvKey, Url);
            }

            private void Serve()
            {
                while (mListener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once Dispose closes the listener, and returning ends the
                    // accept loop.
                    try { context = mListener.GetContext(); } catch (Exception) { return; }
                    // Each request gets its own thread, so a slow or abandoned transfer never
                    // holds up the next request.
                    new Thread(() =>
                    {
                        try
                        {
                            string range = context.Request.Headers["Range"];
                            // Request threads add to the list concurrently, so it is locked here
                            // and must be locked by any reader too. A request without Range is
                            // recorded as "".
                            lock (Ranges) Ranges.Add(range ?? "");
                            // Only the open-ended form "bytes=N-" is read: Substring(6) skips
                            // "bytes=" and the trailing '-' is trimmed, so "bytes=524288-" gives
                            // start 524288.
                            int start = range == null ? 0 : int.Parse(range.Substring(6).TrimEnd('-'));
                            context.Response.StatusCode = range == null ? 200 : 206;
                            // The length announced is what remains after the range start. For
                            // start 524288 it is 524288 bytes, sent in 32 writes.
                            context.Response.ContentLength64 = FileSize - start;
                            byte[] chunk = new byte[16 * 1024];
                            for (int sent = start; sent < FileSize; sent += chunk.Length)
                            {
                                // Math.Min trims only the last write. Every write sends zero
                                // bytes, since only the lengths are checked.
                                context.Response.OutputStream.Write(chunk, 0, Math.Min(chunk.Length, FileSize - sent));
                                Thread.Sleep(15);
                            }
                            context.Response.Close();
                        }
                        catch (Exception) { }
                    }) { IsBackground = true }.Start();
                }
            }

            public void Dispose()
            {
                // The variable is restored before the listener closes.
                Environment.SetEnvironmentVariable(VideoDownloadService.DownloadUrlEnvKey, mOldUrl);
                mListener.Close();
            }
        }

        private static VideoDownloadService.TaskInfo Episode(string albumId, int episode)
        {
            return new VideoDownloadService.TaskInfo { albumId = albumId, episode = episode, title = albumId + "-" + episode, bitstream = 4 };
        }

        private static VideoDownloadService.VideoDownloadTask Add(VideoDownloadService.TaskInfo info)
        {
            VideoDownloadService.VideoDownloadTask task = null;
            VRServiceManager.GetVideoDownloadService().AddTask(info, (t, p) => task = t, null);
            // AddTask answers through its callback, so frames are pumped until the task arrives.
            App.RunUntil(() => task != null);
            return task;
        }

        private static void Remove(params VideoDownloadService.VideoDownloadTask[] tasks)
        {
            foreach (var task in tasks)
            {
                VRServiceManager.GetVideoDownloadService().RemoveTask(task);
            }
            VideoDownloadService.VideoDownloadTask[] left = null;
            App.RunUntil(() =>
            {
                VRServiceManager.GetVideoDownloadService().GetTasks((all, p) => left = all, null);
                Host.RunFrame();
                // Tasks are matched by their task info. The list is polled each frame until none
                // of the removed tasks is left.
                return left != null && Array.TrueForAll(tasks, t => Array.FindIndex(left, l => l.GetTaskInfo() == t.GetTaskInfo()) < 0);
            });
        }

        private static DownloadIconStatus? PosterBadge(ulong qpId)
        {
            // Null means not answered yet, so the wait below ends on any status.
            DownloadIconStatus? badge = null;
            DownloadEntryUtil.GetDownloadStatus(new UiAlbumAbstract { qpId = qpId }, s => badge = s);
            App.RunUntil(() => badge != null);
            return badge;
        }

        [Fact]
        public void DownloadsRunOneAtATimeReportProgressPauseResumeAndCompleteIntoTheDownloadFolder()
        {
            App.Start();
            using (var server = new FileServer())
            {
                var statuses = new List<Status>();
                MessageService.MessageReceiver onBadge = msg =>
                {
                    var info = ((VideoDownloadService.VideoDownloadTask)msg).GetTaskInfo();
                    // Progress messages repeat the same status, so only changes for episode 0 of
                    // album 9001 are kept.
                    if (info.albumId == "9001" && info.episode == 0 && (statuses.Count == 0 || statuses[statuses.Count - 1] != info.status)) statuses.Add(info.status);
                };
                VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnDownloadTriged, onBadge);
                var first = Add(Episode("9001", 0));
                var second = Add(Episode("9001", 1));
                try
                {
                    // Waiting for more than 10% progress means some bytes are on disk before the
                    // pause, so the partial size checked below is above 0.
                    App.RunUntil(() => first.GetTaskInfo().status == Status.Started && first.GetTaskInfo().percent > 0.1f);
                    Assert.Equal(Status.Waiting, second.GetTaskInfo().status);
                    Assert.Equal(DownloadIconStatus.Downloading, PosterBadge(9001));

                    first.Pause();
                    // Pausing the running task must hand the single download slot to the waiting
                    // one.
                    App.RunUntil(() => first.GetTaskInfo().status == Status.Paused && second.GetTaskInfo().status == Status.Started);
                    long partial = new FileInfo(first.GetTaskInfo().filePath).Length;
                    Assert.InRange(partial, 1, FileServer.FileSize - 1);
                    App.RunUntil(() => second.GetTaskInfo().status == Status.Complete, 20);

                    first.Start();
                    App.RunUntil(() => first.GetTaskInfo().status == Status.Complete, 20);
                    // A resumed download must ask for a range that does not start at 0. That shows
                    // it continued from the partial file rather than starting over.
                    Assert.Contains(server.Ranges, r => r.StartsWith("bytes=") && r != "bytes=0-");
                    Assert.Equal(FileServer.FileSize, new FileInfo(first.GetTaskInfo().filePath).Length);
                    Assert.Equal(Path.GetFullPath(VideoDownloadService.GetDownloadFolder()), Path.GetDirectoryName(Path.GetFullPath(first.GetTaskInfo().filePath)));
                    Assert.Equal(1f, first.GetTaskInfo().percent);
                    Assert.True(first.GetTaskInfo().IsPlayable());
                    Assert.Equal(DownloadIconStatus.DownloadFinish, PosterBadge(9001));
                    App.RunUntil(() => statuses[statuses.Count - 1] == Status.Complete);
                    // The list starts at the first Started, so any earlier Waiting is skipped.
                    Assert.Equal(new[] { Status.Started, Status.Paused, Status.Started, Status.Complete }, statuses.GetRange(statuses.IndexOf(Status.Started), 4));
                }
                finally
                {
                    VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnDownloadTriged, onBadge);
                    Remove(first, second);
                }
                // Removing a task must also delete its file.
                Assert.False(File.Exists(first.GetTaskInfo().filePath));
            }
        }

        [Fact]
        public void LostNetworkPausesTheDownloadWithItsTipAndAFullDiskStopsItWithItsTip()
        {
            App.Start();
            using (var server = new FileServer())
            {
                var task = Add(Episode("9002", 0));
                string folder = VideoDownloadService.GetDownloadFolder(), aside = folder + ".aside";
                try
                {
                    App.RunUntil(() => task.GetTaskInfo().status == Status.Started);
                    Application.internetReachability = NetworkReachability.NotReachable;
                    // The service reacts to this message, not to the reachability value alone, so
                    // each change is followed by a message.
                    VRServiceManager.GetMessageService().SendMessage("SystemInfoService_MessageKeyNetwork", true);
                    // Losing the network puts the task back to Waiting, which the toast shows as
                    // paused.
                    App.RunUntil(() => task.GetTaskInfo().status == Status.Waiting);
                    App.RunUntil(() => ToastManager.GetInstance().CurrentToast?.Text == "网络已断开，下载已暂停");
                    Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                    VRServiceManager.GetMessageService().SendMessage("SystemInfoService_MessageKeyNetwork", true);
                    App.RunUntil(() => task.GetTaskInfo().status == Status.Complete, 20);

                    // A file where the download folder should be: nothing can be written.
                    Directory.Move(folder, aside);
                    // An empty file sits at the folder path.
                    File.WriteAllText(folder, "");
                    var full = Add(Episode("9002", 1));
                    // A write failure ends in Error, and the toast reports it as a full disk.
                    App.RunUntil(() => full.GetTaskInfo().status == Status.Error);
                    App.RunUntil(() => ToastManager.GetInstance().CurrentToast?.Text == "存储空间不足，下载已暂停");
                    Remove(full);
                }
                finally
                {
                    // Reachability is reset even on failure, so later tests keep a network.
                    Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                    // The folder is restored only if the test got as far as replacing it with a
                    // file. Otherwise it is still a directory and is left alone.
                    if (File.Exists(folder))
                    {
                        File.Delete(folder);
                        Directory.Move(aside, folder);
                    }
                    Remove(task);
                }
            }
        }

        private static GameObject ShowDownloadPanel(ulong qpId, uint chnId)
        {
            var data = new DownloadData { AlbumAbstract = new UiAlbumAbstract { qpId = qpId, chnId = chnId, name = "album" } };
            PageCtrlManager.GetInstance().CurrentPageBaseCtrl.ShowWidget(WidgetType.DownloadIndex, data);
            // The panel object is looked up only after the widget reports Show.
            App.RunUntil(() => WidgetCtrlManager.GetInstance().GetWidgetStatus(WidgetType.DownloadIndex) == WidgetStatus.Show);
            return GameObject.Find("ThreeDWidgets/" + DownLoadPageConfig.PrefabName);
        }

        private static string DefinitionLabel(GameObject panel)
        {
            return panel.GetComponent<DownloadPanelWidgetViewer>().DefintionLabel.GetComponent<Text>().text;
        }

        [Fact]
        public void DownloadPanelListsQualitiesFromTheMaskEpisodesByDateAndButtonStatesFromTheQueue()
        {
            App.Start();
            App.RunUntil(() => PageCtrlManager.GetInstance().CurrentPageBaseCtrl != null && ScriptManager.GetInstance().OpeningController != null);
            VideoDownloadService.VideoDownloadTask added = null;
            // Queued episodes are served, so none fails and turns clickable again before the panel reads it.
            using (new FileServer())
            try
            {
                // Movie 10001: LC, GQ, 720 and a VIP-only 1080; the user is not VIP.
                GameObject panel = ShowDownloadPanel(10001, 1);
                // The label is empty until the panel has read the qualities.
                App.RunUntil(() => DefinitionLabel(panel) != "");
                Assert.Equal("流畅", DefinitionLabel(panel));
                var button = panel.GetComponent<DownloadPanelWidgetViewer>().CurrentDefinition;
                var labels = new List<string> { DefinitionLabel(panel) };
                // Each click moves to the next quality. Three clicks go LC, GQ, 720 and wrap back
                // to LC, skipping the VIP-only 1080.
                for (int i = 0; i < 3; i++) { App.GazeClick(button); labels.Add(DefinitionLabel(panel)); }
                Assert.Equal(new[] { "流畅", "高清", "720P", "流畅" }, labels);
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.DownloadIndex);

                // Album 10005's mask holds LC and GQ only.
                panel = ShowDownloadPanel(10005, 9);
                App.RunUntil(() => DefinitionLabel(panel) != "");
                button = panel.GetComponent<DownloadPanelWidgetViewer>().CurrentDefinition;
                App.GazeClick(button);
                Assert.Equal("高清", DefinitionLabel(panel));
                App.GazeClick(button);
                Assert.Equal("流畅", DefinitionLabel(panel));
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.DownloadIndex);

                // The weekly show 10004 lists its latest month, March 2018, with two episodes,
                // selectable although their poster images fail to load (no image server).
                panel = ShowDownloadPanel(10004, 6);
                // Clicking is tried only once every button is enabled, so the click is not lost.
                App.RunUntil(() => panel.GetComponentsInChildren<ZongyiEpisodeItemViewer>().Length == 2
                    && Array.TrueForAll(panel.GetComponentsInChildren<MenuButton>(), b => b.Enabled));
                var shows = panel.GetComponentsInChildren<ZongyiEpisodeItemViewer>();
                foreach (var item in shows)
                {
                    Assert.Equal(2018u, item.Year);
                    Assert.Equal(3u, item.Month);
                }
                // The first is the show's third episode (index 2); once queued, the panel asks
                // each item's place in its month again, without an error.
                App.GazeClick(shows[0].gameObject);
                App.RunUntil(() =>
                {
                    VRServiceManager.GetVideoDownloadService().GetTaskByAlbumId("10004", 2, (t, p) => added = t, null);
                    Host.RunFrame();
                    return added != null;
                });
                Assert.Equal("Weekend Show 2018-03-10", added.GetTaskInfo().title);
                // Host.RunUntil returns false if the toast never appears within 2, so this checks
                // that no error was shown.
                Assert.False(Host.RunUntil(() => ToastManager.GetInstance().CurrentToast?.Text == "Oops, 网络异常请重试", 2f));
                Remove(added);
                // Cleared so the finally block does not remove the same task a second time.
                added = null;
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.DownloadIndex);

                // Series 10002: three episodes; a clicked one is queued and its button disabled.
                panel = ShowDownloadPanel(10002, 2);
                App.RunUntil(() => panel.GetComponentsInChildren<TVSerialEpisodeItemViewer>().Length == 3
                    && Array.TrueForAll(panel.GetComponentsInChildren<MenuButton>(), b => b.Enabled));
                var episodes = panel.GetComponentsInChildren<TVSerialEpisodeItemViewer>();
                App.GazeClick(episodes[1].gameObject);
                App.RunUntil(() =>
                {
                    VRServiceManager.GetVideoDownloadService().GetTaskByAlbumId("10002", 1, (t, p) => added = t, null);
                    Host.RunFrame();
                    return added != null;
                });
                App.RunUntil(() => !episodes[1].GetComponent<MenuButton>().Enabled);
                // Only the queued episode's button is disabled.
                Assert.True(episodes[0].GetComponent<MenuButton>().Enabled);
                // With no choice made, the panel queues the first quality, LC.
                Assert.Equal((int)DownloadPanelModel.DownloadDefinition.P_LC, added.GetTaskInfo().bitstream);
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.DownloadIndex);
            }
            finally
            {
                if (added != null)
                {
                    Remove(added);
                }
            }
        }

        private static byte[] Png(int width, int height)
        {
            // 33 bytes is the signature, one header chunk and its check field, with no image data.
            // Readers that take only the size still see width and height.
            byte[] png = new byte[33];
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.CopyTo(png, 0);
            // Width and height are written big-endian at offsets 16 and 20. Png(64, 32) puts 0, 0,
            // 0, 64 at 16 to 19 and 0, 0, 0, 32 at 20 to 23.
            png[16] = (byte)(width >> 24); png[17] = (byte)(width >> 16); png[18] = (byte)(width >> 8); png[19] = (byte)width;
            png[20] = (byte)(height >> 24); png[21] = (byte)(height >> 16); png[22] = (byte)(height >> 8); png[23] = (byte)height;
            png[24] = 8; png[25] = 6;
            return png;
        }

        /// <summary>
        /// An MP4 holding only its movie header, giving the length.
        /// </summary>
        private static byte[] Mp4(int seconds)
        {
            var mvhd = new byte[108];
            void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
            Put(mvhd, 0, 108);
            System.Text.Encoding.ASCII.GetBytes("mvhd").CopyTo(mvhd, 4);
            // The timescale at offset 20 is 1000 units per second, and the duration at 24 is in
            // those units. Mp4(60) stores 60000 and Mp4(3600) stores 3600000, shown as "01:00:00".
            // Seconds above 2147483 overflow the int.
            Put(mvhd, 20, 1000); Put(mvhd, 24, seconds * 1000);
            // The moov box is 8 header bytes plus the 108-byte mvhd, so 116 bytes in all.
            var file = new byte[8 + 108];
            Put(file, 0, file.Length);
            System.Text.Encoding.ASCII.GetBytes("moov").CopyTo(file, 4);
            mvhd.CopyTo(file, 8);
            return file;
        }

        [Fact]
        public void LocalVideosAreScannedSortedThumbnailedDeletedAndPlayedByType()
        {
            App.Start();
            App.RunUntil(() => PageCtrlManager.GetInstance().CurrentPageBaseCtrl != null);
            string folder = Path.Combine(Application.persistentDataPath, "Movies");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "short.mp4"), Mp4(60));
            File.WriteAllBytes(Path.Combine(folder, "long.mp4"), Mp4(3600));
            // The image shares its base name with long.mp4 and becomes that item's poster, as the
            // 64 by 32 size checked below shows.
            File.WriteAllBytes(Path.Combine(folder, "long.png"), Png(64, 32));
            // The file holds MP4 bytes but is listed by its .mkv name.
            File.WriteAllBytes(Path.Combine(folder, "middle.mkv"), Mp4(600));
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a video");
            try
            {
                ViewManager.GetInstance().SwithchToView(ViewType.SelectFilm, PageType.Local, WidgetType.None, null);
                App.RunUntil(() => WidgetCtrlManager.GetInstance().GetWidgetStatus(WidgetType.LocalVideoList) == WidgetStatus.Show);
                Transform list = GameObject.Find("ThreeDWidgets/" + LocalVideoPageConfig.mLocalVidePagePrefabName).transform;
                Func<int, LocalVideoItemView> item = i => list.FindChild("list/item" + i).GetComponent<LocalVideoItemView>();
                App.RunUntil(() => item(2).Title.text != "");
                // Three videos fill items 0 to 2, and the text file adds no fourth.
                Assert.Equal("", item(3).Title.text);

                Type filters = typeof(LocalVideoWidget).Assembly.GetType("ValleTra.LocalVideoFilter");
                var filter = new WidgetMessageData(WidgetType.LocalVideoTab, WidgetMessageKey.SelectLocalVideoFilter, Enum.Parse(filters, "Longest"));
                PageCtrlManager.GetInstance().CurrentPageBaseCtrl.SendMessageToWidget(WidgetType.LocalVideoList, filter);
                // Longest first, by header duration: 3600, 600 and 60 seconds.
                Assert.Equal(new[] { "long", "middle", "short" }, new[] { item(0).Title.text, item(1).Title.text, item(2).Title.text });
                Assert.Equal("01:00:00", item(0).Time.text);
                App.RunUntil(() => item(0).Poster.material.mainTexture != null && item(0).Poster.material.mainTexture.width == 64);
                Assert.Equal(32, item(0).Poster.material.mainTexture.height);
                filter.param = Enum.Parse(filters, "Shortest");
                PageCtrlManager.GetInstance().CurrentPageBaseCtrl.SendMessageToWidget(WidgetType.LocalVideoList, filter);
                Assert.Equal("short", item(0).Title.text);

                // Edit mode: select all, delete.
                Transform control = list.FindChild(LocalVideoPageConfig.mLocalVidePageControlButtonName);
                control.FindChild("localEdit").GetComponent<VRInteractiveItem>().Click();
                list.FindChild("localVideoEdit/editSelectall").GetComponent<VRInteractiveItem>().Click();
                list.FindChild("localVideoEdit/editDelete").GetComponent<VRInteractiveItem>().Click();
                Assert.Equal("", item(0).Title.text);
                // "*.m*" matches both .mp4 and .mkv, so no video is left on disk.
                Assert.Empty(Directory.GetFiles(folder, "*.m*"));
                // Edit mode is left before the refresh.
                control.FindChild("localEdit").GetComponent<VRInteractiveItem>().Click();

                // A scan finds a new video; its type dialog starts a 3D playback.
                File.WriteAllBytes(Path.Combine(folder, "trip.mp4"), Mp4(30));
                control.FindChild("localRefresh").GetComponent<VRInteractiveItem>().Click();
                App.RunUntil(() => item(0).Title.text == "trip");
                item(0).PlayBtn.GetComponent<VRInteractiveItem>().Click();
                Transform dialog = GameObject.Find("worldspaceUI/DialogLayer").transform.FindChild("localVideoType");
                Assert.True(dialog.gameObject.activeSelf);
                dialog.FindChild("localVideotype3D").GetComponent<VRInteractiveItem>().Click();
                App.RunUntil(() => ViewManager.GetInstance().CurrentView == ViewType.PlayFilm);
                Assert.Equal(PageType.VideoPage, PageCtrlManager.GetInstance().CurrentPage);
                // The play page loads and opens the file before going back.
                DateTime loaded = DateTime.Now.AddSeconds(1);
                App.RunUntil(() => DateTime.Now > loaded);
            }
            finally
            {
                ViewManager.GetInstance().BackToHome();
                // Frames run after going home and before the folder is deleted.
                Host.RunFrames(10);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void PosterImagesFromBytesOrAPathBecomeTexturesOnTheMainThread()
        {
            App.Start();
            int mainThread = Thread.CurrentThread.ManagedThreadId;
            string path = Path.Combine(Application.temporaryCachePath, "poster.png");
            File.WriteAllBytes(path, Png(48, 24));

            // The program's decoder asks the Android side, which decodes nothing here: it answers
            // with an error on the main thread, and callers fall back to loading the bytes.
            int androidRet = -1, androidThread = 0;
            VRServiceManager.GetNativeImageDecodeService().DecodeImage(Png(48, 24), (ret, tex, p) => { androidRet = ret; androidThread = Thread.CurrentThread.ManagedThreadId; });
            // androidRet starts at -1, so any answer ends the wait.
            App.RunUntil(() => androidRet >= 0);
            Assert.Equal(NativeImageDecodeService.ERROR_DECODE, androidRet);
            Assert.Equal(mainThread, androidThread);

            // The editor decoder is created by its type name.
            var managed = (NativeImageDecodeService)Activator.CreateInstance(typeof(NativeImageDecodeService).Assembly.GetType("ValleTra.EditorNativeImageDecodeService"));
            var textures = new List<Texture>();
            var threads = new List<int>();
            // Both calls must succeed, return a texture and call back on the main thread.
            Action<int, Texture, object> done = (ret, tex, p) => { Assert.Equal(0, ret); textures.Add(tex); threads.Add(Thread.CurrentThread.ManagedThreadId); };
            managed.DecodeImage(Png(48, 24), done);
            managed.DecodeImage(path, done);
            App.RunUntil(() => textures.Count == 2);
            Assert.All(textures, t => Assert.Equal((48, 24), (t.width, t.height)));
            Assert.All(threads, t => Assert.Equal(mainThread, t));
            File.Delete(path);
        }

        [Fact]
        public void NotSignedInAVipAlbumIsRefusedForDownload()
        {
            App.Start();
            App.RunUntil(() => PageCtrlManager.GetInstance().CurrentPageBaseCtrl != null && ScriptManager.GetInstance().OpeningController != null);
            try
            {
                // Album 10003's pay mark makes it VIP; the user is not signed in.
                GameObject panel = ShowDownloadPanel(10003, 5);
                // The episode item exists only after loading, hence ?. and the comparison with
                // true.
                App.RunUntil(() => DefinitionLabel(panel) != "" && panel.GetComponentInChildren<TVSerialEpisodeItemViewer>()?.GetComponent<MenuButton>().Enabled == true);
                App.GazeClick(panel.GetComponentInChildren<TVSerialEpisodeItemViewer>().gameObject);
                App.RunUntil(() => ToastManager.GetInstance().CurrentToast?.Text == "该剧集仅限VIP会员下载");
                VideoDownloadService.VideoDownloadTask[] tasks = null;
                VRServiceManager.GetVideoDownloadService().GetTasks((all, p) => tasks = all, null);
                App.RunUntil(() => tasks != null);
                // A refused VIP album must leave no task behind.
                Assert.DoesNotContain(tasks, t => t.GetTaskInfo().albumId == "10003");
            }
            finally
            {
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.DownloadIndex);
            }
        }

        [Fact]
        public void TheLoadingAnimationShowsWhileTheDownloadPanelLoadsTheEpisodesOfAShow()
        {
            App.Start();
            App.RunUntil(() => ScriptManager.GetInstance().OpeningController != null && ScriptManager.GetInstance().CameraController.CheckInputCancel());
            GameObject loading = ScriptManager.GetInstance().CameraController.CameraView.MainCamera.transform.Find("VRCameraUI/loading").gameObject;
            Assert.False(loading.activeSelf);
            try
            {
                GameObject panel = ShowDownloadPanel(10004, 6);
                // While the episodes load, the spinner shows and gaze input is off. Both return
                // once the list is filled.
                App.RunUntil(() => loading.activeSelf);
                Assert.False(ScriptManager.GetInstance().MainCameraVrEyeRaycaster.EnableInput);
                App.RunUntil(() => !loading.activeSelf);
                Assert.Equal(2, panel.GetComponentsInChildren<ZongyiEpisodeItemViewer>().Length);
                Assert.True(ScriptManager.GetInstance().MainCameraVrEyeRaycaster.EnableInput);
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.DownloadIndex);

                // A show whose months cannot be read: the load ends with the error toast and the
                // spinner stops there.
                ShowDownloadPanel(10008, 6);
                App.RunUntil(() => ToastManager.GetInstance().CurrentToast != null && ToastManager.GetInstance().CurrentToast.Text == "Oops, 网络异常请重试");
                // An error must stop the spinner and turn input back on.
                Assert.False(loading.activeSelf);
                Assert.True(ScriptManager.GetInstance().MainCameraVrEyeRaycaster.EnableInput);
            }
            finally
            {
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.DownloadIndex);
                // The animation is stopped even on failure, so later tests start without it.
                ScriptManager.GetInstance().OpeningController.StopLoadingAnimation();
            }
        }
    }
}
