using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using UnityEngine;
using ValleTra.ThreeD;
using ValleTra.ThreeD.Widgets;
using VRStandardAssets.Utils;
using Xunit;

namespace ValleTra.Tests
{
    /// <summary>
    /// The play page: a chosen video opens the page of its type, the native player's events drive
    /// it through the message bus, an ended video goes on to the next, and the page's dialogs.
    /// </summary>
    public class PlaybackTests
    {
        /// <summary>
        /// Every play in these tests reports this same statistic source.
        /// </summary>
        private static UiVideoSrcStatistic.VideoSrcStatistic Src()
        {
            return new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD, StatisticDict.VideoSourceL2.home_channel_list, "home_channel_list", "test", "test");
        }

        /// <summary>
        /// Starts the app, opens the play view with the video, and returns once its controller
        /// reports playing.
        /// </summary>
        private static SubVideoPage Play(VideoPlayData.VideoInfoData video)
        {
            App.Start();
            ViewManager.GetInstance().SwithchToView(ViewType.PlayFilm, PageType.VideoPage, WidgetType.None, video);
            App.RunUntil(() => VideoPlayWidgetCtrl.CurrentPage != null && VideoPlayWidgetCtrl.CurrentPage.VideoCtrl.Status == VideoController.VideoStatus.Playing);
            return VideoPlayWidgetCtrl.CurrentPage;
        }

        /// <summary>
        /// Two frames let the play page close, after which no current play page is left.
        /// </summary>
        private static void Leave()
        {
            ViewManager.GetInstance().BackToHome();
            Host.RunFrames(2);
        }

        [Fact]
        public void PosterAlbumPlaysPausesSeeksAndStops()
        {
            var album = new UiAlbumAbstract { qpId = 10002, chnId = 2, name = "River Town" };
            SubVideoPage page = Play(new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, Src()));
            try
            {
                Assert.Same(page, ScriptManager.GetInstance().SubVideoPage);
                Assert.IsNotType<SubPanoramaPage>(page);
                VideoController video = page.VideoCtrl;
                long start = video.CurrentPosition;
                // Host.RunUntil takes a time limit, here 3.
                Host.RunUntil(() => video.CurrentPosition > start + 150, 3f);
                Assert.True(video.CurrentPosition > start + 150);
                Assert.Equal(60000, video.Duration);

                video.Pause();
                App.RunUntil(() => video.Status == VideoController.VideoStatus.Paused);
                // The seek is made while paused, so the position is still exactly 30000 three
                // frames later.
                video.SeekTo(30000);
                Host.RunFrames(3);
                Assert.Equal(30000, video.CurrentPosition);
                video.Stop();
                App.RunUntil(() => video.Status == VideoController.VideoStatus.Stopped);
            }
            finally
            {
                Leave();
            }
            Assert.Null(VideoPlayWidgetCtrl.CurrentPage);
        }

        [Fact]
        public void AlbumFramesReachTheVideoPlane()
        {
            var album = new UiAlbumAbstract { qpId = 10002, chnId = 2, name = "River Town" };
            SubVideoPage page = Play(new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, Src()));
            try
            {
                VideoPlayer player = page.VideoCtrl.Player;
                Assert.Equal(RenderType.FrameCallback_CPU, player.GetRenderType());
                Material screen = page.transform.Find("videoPlane").GetComponent<Renderer>().material;
                // The check waits for the width of 1920, because the texture before the first
                // frame does not have it.
                App.RunUntil(() => screen.mainTexture != null && screen.mainTexture.width == 1920);
                Assert.Same(player.GetRenderTexture(), screen.mainTexture);
                Assert.Equal(1080, screen.mainTexture.height);
            }
            finally
            {
                Leave();
            }
        }

        [Fact]
        public void LocalPanoramaFileFramesReachThePanoramaPlaneThroughTheMediaSurface()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The panorama type opens the panorama page for this local file.
                SubVideoPage page = Play(new VideoPlayData.VideoInfoData(file, "clip", 0, 0, 0, 0, 0, 0, 0, (int)VideoType.Panorama360, null));
                Assert.True(ScriptManager.GetInstance().SubPanoramaPage.IsOn());
                VideoPlayer player = page.VideoCtrl.Player;
                Assert.IsAssignableFrom<ILitchiPlayer>(player);
                Assert.Equal(RenderType.SurfaceTexture, player.GetRenderType());
                Material screen = page.transform.Find("panoramaPlane").GetComponent<Renderer>().material;
                App.RunUntil(() => screen.mainTexture != null && screen.mainTexture.name.StartsWith("SurfaceTextureRenderer.VideoTexture"));
                Assert.Same(player.GetRenderTexture(), screen.mainTexture);
                Assert.Equal(1920, screen.mainTexture.width);
            }
            finally
            {
                Leave();
                // The file is deleted only after Leave, once the page no longer plays it.
                File.Delete(file);
            }
        }

        [Fact]
        public void EndedVideoGoesOnToTheNextEpisodeThenToTheGuessLikeAlbum()
        {
            var started = new List<VideoPlayData.VideoInfoData>();
            MessageService.MessageReceiver onStarted = (msg) => started.Add((VideoPlayData.VideoInfoData)msg);
            var album = new UiAlbumAbstract { qpId = 10002, chnId = 2, name = "River Town" };
            SubVideoPage page = Play(new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, Src(), 0, -1));
            // Registered after Play, so the first start is not recorded and started[0] is the next
            // one.
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnVideoStarted, onStarted);
            try
            {
                page.VideoCtrl.SeekTo(page.VideoCtrl.Duration);
                App.RunUntil(() => started.Count == 1);
                Assert.Equal(10002ul, started[0].AlbumAbstract.qpId);
                Assert.Equal(1, started[0].Episode);
                // The ended player is released when the next video starts.
                Assert.Null(page.VideoCtrl.Player);

                ViewManager.GetInstance().BackToHome();
                page = Play(new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, Src(), 2, -1));
                page.VideoCtrl.SeekTo(page.VideoCtrl.Duration);
                // The second Play's own start is started[1], so the album after the ended video is
                // started[2].
                App.RunUntil(() => started.Count == 3);
                Assert.Equal(10001ul, started[2].AlbumAbstract.qpId);
                Assert.Equal(VideoPlayData.VideoSourceType.RelatedVideo, started[2].VideoSourceType);
            }
            finally
            {
                VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnVideoStarted, onStarted);
                Leave();
            }
        }

        [Fact]
        public void PlayRequestFromTheNativeSideOpensTheVideoPageAndAnAlbumTheDataLacksIsRefused()
        {
            App.Start();
            try
            {
                // Album 99999 is not in the data, so the play is refused.
                TwoDVideoPlayMessageHandler.GetInstance().HandleTwoDPlayMessage("{\"VrPage\":1,\"ChnId\":1,\"AlbumQpId\":99999,\"Order\":1,\"Title\":\"X\"}");
                AssertRefused();
                Leave();
                TwoDVideoPlayMessageHandler.GetInstance().HandleTwoDPlayMessage("{\"VrPage\":1,\"ChnId\":1,\"AlbumQpId\":10001,\"Order\":1,\"Title\":\"Harbor Lights\"}");
                App.RunUntil(() => VideoPlayWidgetCtrl.CurrentPage != null && VideoPlayWidgetCtrl.CurrentPage.VideoCtrl.Status == VideoController.VideoStatus.Playing);
                Assert.Equal(PageType.VideoPage, PageCtrlManager.GetInstance().CurrentPage);
            }
            finally
            {
                // The handler is initialized again so the next test starts with it fresh.
                TwoDVideoPlayMessageHandler.GetInstance().Init();
                Leave();
            }
        }

        /// <summary>
        /// backShown starts true so the test can see the first dialog hide the back button and the
        /// last close bring it back.
        /// </summary>
        private class DialogHost : DialogController.DialogCallback
        {
            public int allClosed;
            public bool backShown = true;
            public void OnAllDialogClosed() { allClosed++; }
            public void ShowBackBtnForDialog(bool isShow) { backShown = isShow; }
        }

        private static GameObject DialogObj()
        {
            // The dialog object is named after the prefab, the Alert type and the current page.
            return GameObject.Find(DialogBoxConfig.PrefabName + "_" + ValleTra.DialogType.Alert + "_" + PageCtrlManager.GetInstance().CurrentPage);
        }

        [Fact]
        public void DialogsReplaceEachOtherAndRunTheChosenButton()
        {
            App.Start();
            var host = new DialogHost();
            var dialogs = new DialogController(true, host);
            string clicked = null;
            dialogs.ShowDialog(DialogController.DialogType.VideoCellular, () => clicked = "continue", () => clicked = "exit", () => clicked = "closed-cellular");
            Assert.False(host.backShown);
            // The retry dialog replaces the cellular one, and none of the cellular callbacks run.
            dialogs.ShowDialog(DialogController.DialogType.VideoRetry, () => clicked = "retry", () => clicked = "cancel", null);
            Assert.Equal(DialogController.DialogType.VideoRetry, dialogs.CurrentDialog());
            App.RunUntil(() => DialogObj() != null);
            Assert.Null(clicked);

            App.GazeClick(DialogObj().transform.Find(DialogBox.NegativeButtonName).gameObject);
            Assert.Equal("cancel", clicked);
            Assert.False(dialogs.IsShowingDialog());
            // Closing the only shown dialog reports all dialogs closed once.
            Assert.Equal(1, host.allClosed);
            Assert.True(host.backShown);
            // Two frames let the dialog object be destroyed.
            Host.RunFrames(2);
            Assert.Null(DialogObj());
        }

        /// <summary>
        /// On Unix, Environment.SetEnvironmentVariable does not reach the native environment, so
        /// the variable is set through libc.
        /// </summary>
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        [DllImport("libc")]
        private static extern int unsetenv(string name);

        [Fact]
        public void MovieHallListLoadsAndItsResourcesDownloadFromTheLocalServer()
        {
            App.Start();
            var requests = new List<string>();
            HttpListener listener = App.Listen("/halls", out string url);
            // The content-API stand-in reads the setting natively.
            setenv("VALLETRA_MOVIE_HALL_URL", url.Substring(0, url.Length - "/halls".Length), 1);
            // Every request gets 2048 zero bytes. GetContext throws once the listener stops, which
            // ends the loop.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        lock (requests) { requests.Add(context.Request.Url.PathAndQuery); }
                        byte[] body = new byte[2048];
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            });
            var downloaded = new List<string>();
            // The list is locked on both sides because the polling predicate reads it while
            // downloads report.
            MessageService.MessageReceiver onDownloaded = (msg) => { lock (downloaded) { downloaded.Add((string)msg); } };
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnMovieHallTexDownloaded, onDownloaded);
            try
            {
                MovieHallManager halls = ScriptManager.GetInstance().MovieHallMgr;
                App.PostNativeMessage(MessageServiceKeys.OnStartDownLoadResources, string.Empty);
                App.RunUntil(() => { lock (downloaded) { return downloaded.Count == 2; } });
                Assert.Equal(new[] { "hall-1", "hall-2" }, downloaded.ToArray());
                Assert.Contains(requests, r => r.StartsWith("/halls/hall-1.bundle?ppid="));
                Assert.True(halls.IsMovieHall("hall-2"));
                Assert.True(halls.CheckDownloadFileExist("hall-1"));
                Assert.False(halls.bHasUnDownloadFile());
            }
            finally
            {
                VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnMovieHallTexDownloaded, onDownloaded);
                // Unset before the listener stops, so no later test reads this URL.
                unsetenv("VALLETRA_MOVIE_HALL_URL");
                listener.Stop();
            }
        }

        [Fact]
        public void PlayGuideStepsFromPlayToQuitAndIsStoredAsDone()
        {
            App.Start();
            // Returning home first makes the guide open from the main view.
            ViewManager.GetInstance().BackToHome();
            ViewManager.GetInstance().SwithchToView(ViewType.UserGuide, PageType.UserGuide, WidgetType.None, null);
            try
            {
                App.RunUntil(() => WidgetCtrlManager.GetInstance().GetWidgetStatus(WidgetType.VideoPlayGuide) == WidgetStatus.Show);
                var view = GameObject.Find("ThreeDWidgets").transform.Find(UserGuideConfig.VideoPlayGuidePrefab).GetComponent<VideoPlayGuideView>();
                Assert.True(view.GuidePlay.activeSelf);
                Assert.False(view.GuidePlayImage.activeSelf);

                view.PlayBtn.GetComponent<VRInteractiveItem>().Click();
                Assert.False(view.GuidePlay.activeSelf);
                Assert.True(view.GuidePlayImage.activeSelf);
                Assert.False(GuideWidgetController.IsGuideDone());

                view.GuideQuitBtn.GetComponent<VRInteractiveItem>().Click();
                Assert.True(GuideWidgetController.IsGuideDone());
                Assert.Equal(ViewType.SelectFilm, ViewManager.GetInstance().CurrentView);
            }
            finally
            {
                // Deleting the key means the guide counts as not done for later tests.
                PlayerPrefs.DeleteKey(UserGuideConfig.VideoPlayGuideKey);
                Leave();
            }
        }

        [Fact]
        public void EpisodePagesPlayTheChosenEpisodeAndAGuessLikeClickIsCountedAndOpensItsAlbum()
        {
            var started = new List<VideoPlayData.VideoInfoData>();
            MessageService.MessageReceiver onStarted = (msg) => started.Add((VideoPlayData.VideoInfoData)msg);
            var album = new UiAlbumAbstract { qpId = 10007, chnId = 2, name = "Long River" };
            Play(new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, Src(), 0, -1));
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnVideoStarted, onStarted);
            string statisticFile = Path.Combine(Application.persistentDataPath, "statistic", "act.txt");
            try
            {
                Transform widgets = GameObject.Find("ThreeDWidgets").transform;
                var episodes = widgets.Find(PlayRightLabelConfig.AssetName).GetComponent<ListEpisodeViewer>();
                // The tenth button of the first page shows once the episode list is filled.
                App.RunUntil(() => episodes.Pages[0].Buttons[9].gameObject.activeSelf);
                App.GazeClick(episodes.ButtonDown.gameObject);
                ListEpisodePage second = episodes.Pages[1];
                App.RunUntil(() => second.Buttons[1].GetComponent<BoxCollider>().enabled);
                Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => second.Buttons[i].gameObject.activeSelf));
                // The button labelled 12 starts episode 11, because the labels count from one.
                Assert.Equal("12", second.Buttons[1].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
                App.GazeClick(second.Buttons[1].gameObject);
                App.RunUntil(() => started.Count == 1);
                Assert.Equal(10007ul, started[0].AlbumAbstract.qpId);
                Assert.Equal(11, started[0].Episode);

                Transform likes = widgets.Find(PlayLikeListConfig.AssetPrefabName);
                App.RunUntil(() => likes.Find("content1").gameObject.activeSelf);
                Assert.Equal("Harbor Lights", likes.Find("content1/selectLabel/Text").GetComponent<UnityEngine.UI.Text>().text);
                // There is a single guess-like album, so the second slot stays hidden.
                Assert.False(likes.Find("content2").gameObject.activeSelf);
                App.GazeClick(likes.Find("content1/Poster/play").gameObject);
                App.RunUntil(() => started.Count == 2);
                Assert.Equal(10001ul, started[1].AlbumAbstract.qpId);
                Assert.Equal(VideoPlayData.VideoSourceType.RelatedVideo, started[1].VideoSourceType);
            }
            finally
            {
                VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnVideoStarted, onStarted);
                Leave();
            }
            // The click statistic is in the worker's cache file once a pause saves it.
            Host.Pause(true);
            // An IOException, including a missing file or folder, means the cache is not written
            // yet, so the poll goes on.
            App.RunUntil(() => { try { return File.ReadAllText(statisticFile).Contains("rpage=vr_videoplay&block=vr_list&rseat=vr_related_play&position=1"); } catch (IOException) { return false; } });
            Host.Pause(false);
        }
    

        [Fact]
        public void MenuKeyOfTheControllerTogglesThePanoramaPagePanelOnce()
        {
            string file = Path.GetTempFileName();
            GameObject entry = App.Start().gameObject;
            try
            {
                SubVideoPage page = Play(new VideoPlayData.VideoInfoData(file, "clip", 0, 0, 0, 0, 0, 0, 0, (int)VideoType.Panorama360, null));
                Assert.IsType<SubPanoramaPage>(page);
                // The controller must take input before the key is pressed.
                App.RunUntil(() => ScriptManager.GetInstance().CameraController != null && ScriptManager.GetInstance().CameraController.CheckInputCancel());
                Host.RunFrames(2);
                // Marks the controller connected; the finally block disconnects it again.
                entry.SendMessage("MessageBluetoothStatus", "syleVo VR|Connected");
                Host.RunFrames(2);
                // Pressed and released in separate frames, so one press toggles the panel once.
                Input.SetButton("JoystickButton3", true);
                Host.RunFrame();
                Input.SetButton("JoystickButton3", false);
                Host.RunFrame();
                Assert.False(page.transform.Find("uiLayer").gameObject.activeSelf);
            }
            finally
            {
                entry.SendMessage("MessageBluetoothStatus", "syleVo VR|Disconnected");
                Leave();
                File.Delete(file);
            }
        }
    

        [Fact]
        public void AfterAHistoryStartTheEpisodeAfterTheRecordsPlaysNext()
        {
            App.Start();
            var started = new List<VideoPlayData.VideoInfoData>();
            MessageService.MessageReceiver onStarted = (msg) => started.Add((VideoPlayData.VideoInfoData)msg);
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnVideoStarted, onStarted);
            Func<string, Transform> widget = (path) => GameObject.Find("ThreeDWidgets") != null ? GameObject.Find("ThreeDWidgets").transform.Find(path) : null;
            try
            {
                App.RunUntil(() => widget("history/poster1/play") != null, 20);
                // The click is repeated until the page changes, because the play button only shows
                // while the gaze is on the poster.
                App.RunUntil(() =>
                {
                    App.GazeClick(widget("history/poster1/play").gameObject);
                    return PageCtrlManager.GetInstance().CurrentPage == PageType.VideoPage;
                });
                App.RunUntil(() => started.Count == 1);
                Assert.Equal("River Town", started[0].AlbumAbstract.name);
                SubVideoPage page = VideoPlayWidgetCtrl.CurrentPage;
                page.VideoCtrl.SeekTo(page.VideoCtrl.Duration);
                App.RunUntil(() => started.Count == 2);
                // The records put the history start at episode 1, so the next start is episode 2.
                Assert.Equal(2, started[1].Episode);
            }
            finally
            {
                VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnVideoStarted, onStarted);
                Leave();
            }
        }
    

        [Fact]
        public void LiveShowPlaysItsRoomsStream()
        {
            App.Start();
            var album = new UiAlbumAbstract();
            // The show entry of this card opens the live room's page.
            VRServiceManager.GetTVApiService().GetCardContentLanlario("card-show", 0, ref album);
            SubVideoPage page = Play(new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, Src()));
            try
            {
                Assert.IsType<SubLanlarioPage>(page);
            }
            finally
            {
                Leave();
            }
        }
    

        /// <summary>
        /// The play page shows the retry dialog and does not play.
        /// </summary>
        private static void AssertRefused()
        {
            // The refusal must hold: the play stays in error for ten more frames after the dialog
            // shows.
            App.RunUntil(() => VideoPlayWidgetCtrl.CurrentPage != null && VideoPlayWidgetCtrl.CurrentPage.VideoCtrl.Status == VideoController.VideoStatus.Error);
            App.RunUntil(() => DialogObj() != null);
            Host.RunFrames(10);
            Assert.Equal(VideoController.VideoStatus.Error, VideoPlayWidgetCtrl.CurrentPage.VideoCtrl.Status);
        }

        [Fact]
        public void VipGuessLikeAlbumIsRefusedToAUserNotSignedInWithTheRetryDialog()
        {
            var album = new UiAlbumAbstract { qpId = 10001, chnId = 1, name = "Harbor Lights" };
            Play(new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, Src()));
            try
            {
                Transform likes = GameObject.Find("ThreeDWidgets").transform.Find(PlayLikeListConfig.AssetPrefabName);
                App.RunUntil(() => likes.Find("content1").gameObject.activeSelf);
                // The guess-like album for "Harbor Lights" is "Glacier 360", a VIP album.
                Assert.Equal("Glacier 360", likes.Find("content1/selectLabel/Text").GetComponent<UnityEngine.UI.Text>().text);
                App.GazeClick(likes.Find("content1/Poster/play").gameObject);
                AssertRefused();
                // The page remains the one opened for the refused album.
                Assert.IsType<SubPanoramaPage>(VideoPlayWidgetCtrl.CurrentPage);
            }
            finally
            {
                Leave();
            }
        }

        [Fact]
        public void TheHomeCardsLiveAlbumPlaysItsChannelUnlessVipAndAShowThePhoneOpensPlaysItsRoom()
        {
            App.Start();
            var album = new UiAlbumAbstract();
            VRServiceManager.GetTVApiService().GetCardContentAlbumNormal("card-home", 1, ref album);
            Assert.Equal("Night Concert", album.name);
            Play(new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, Src()));
            Leave();
            // Marked VIP in the player stand-in's data, it is refused to a user not signed in.
            string data = Path.GetTempFileName();
            // A copy of the data file gets the VIP mark instead of none; QV_DATA_FILE points the
            // player to the copy.
            File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "qv_data.txt")).Replace("8.5|NONE_MARK", "8.5|VIP_MARK"));
            setenv("QV_DATA_FILE", data, 1);
            try
            {
                ViewManager.GetInstance().SwithchToView(ViewType.PlayFilm, PageType.VideoPage, WidgetType.None, new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, Src()));
                AssertRefused();
            }
            finally
            {
                unsetenv("QV_DATA_FILE");
                File.Delete(data);
                Leave();
            }
            // The phone side's show names its room as the live page reads it.
            App.PostNativeMessage("NativeMessageManager_Enter3DView", "{\"BizId\":\"SelectFilm\",\"BizParam\":\"{\\\"VrPage\\\":1,\\\"AlbumAbstractInfo\\\":{\\\"isLanlarioAb\\\":1,\\\"roomId\\\":7101,\\\"qxFlv\\\":\\\"http://127.0.0.1/live/7101.flv\\\"}}\"}");
            try
            {
                App.RunUntil(() => VideoPlayWidgetCtrl.CurrentPage is SubLanlarioPage && VideoPlayWidgetCtrl.CurrentPage.VideoCtrl.Status == VideoController.VideoStatus.Playing);
            }
            finally
            {
                Leave();
            }
        }
    }
}
