using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using UnityEngine;
using ValleTra;
using ValleTra.GlobalData;
using ValleTra.ThreeD;
using ValleTra.ThreeD.Widgets;
using VRThreadPool;
using Xunit;

namespace ValleTra.Tests
{
    /// <summary>
    /// Covers statistics sending, retry through the saved cache, startup day counting, version
    /// names and page refresh.
    /// </summary>
    public class StatisticsTests
    {
        /// <summary>
        /// The statistics address, pointed at a listener on 127.0.0.1 for the test's span; it answers
        /// 500 while Fail is set, holds a request whose query holds the text Hold names (setting Held)
        /// until Hold is cleared, and keeps each request's worker type and query pairs.
        /// </summary>
        private sealed class StatisticListener : IDisposable
        {
            private readonly HttpListener mListener;
            /// <summary>
            /// The previous value is kept so Dispose can restore it for later tests.
            /// </summary>
            private readonly string mOldUrl = Environment.GetEnvironmentVariable(StatisticWorker.StatisticUrlEnvKey);
            public readonly ConcurrentQueue<(string type, List<KeyValuePair<string, string>> fields)> Sent = new ConcurrentQueue<(string, List<KeyValuePair<string, string>>)>();
            public readonly ConcurrentQueue<string> Refused = new ConcurrentQueue<string>();
            /// <summary>
            /// These flags are written by the test thread and read by the serving thread, hence
            /// volatile.
            /// </summary>
            public volatile bool Fail, Held;
            public volatile string Hold;

            public StatisticListener()
            {
                mListener = App.Listen("/statistic", out string url);
                Environment.SetEnvironmentVariable(StatisticWorker.StatisticUrlEnvKey, url);
                // A background thread, so a GetContext still blocked cannot keep the test process
                // alive.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                // Close in Dispose makes GetContext throw, and the empty catch takes that as the
                // end of serving.
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = mListener.GetContext();
                        // The worker type is the path after the prefix: "/statistic/act" gives
                        // "act".
                        string type = context.Request.Url.AbsolutePath.Substring("/statistic/".Length);
                        if (Hold != null && context.Request.Url.Query.Contains(Hold))
                        {
                            Held = true;
                            // The response stays open until Hold is cleared, so the sender is
                            // stuck on this request meanwhile.
                            SpinWait.SpinUntil(() => Hold == null);
                        }
                        if (Fail)
                        {
                            Refused.Enqueue(type);
                        }
                        else
                        {
                            Sent.Enqueue((type, Parse(context.Request.Url.Query.TrimStart('?'))));
                        }
                        // Fail is read again here, after any hold, so the status matches the flag
                        // at answer time.
                        context.Response.StatusCode = Fail ? 500 : 200;
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            }

            public List<KeyValuePair<string, string>> Find(string type, string key, string value)
            {
                // Yields the first matching record's fields in arrival order, or null when none
                // matched.
                return Sent.Where(r => r.type == type && r.fields.Contains(new KeyValuePair<string, string>(key, value))).Select(r => r.fields).FirstOrDefault();
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable(StatisticWorker.StatisticUrlEnvKey, mOldUrl);
                mListener.Close();
            }
        }

        private static List<KeyValuePair<string, string>> Parse(string query)
        {
            // Keeps pairs in query order, which the field-order asserts rely on: "rseat=vr_back&t"
            // gives (rseat, vr_back), (t, "").
            return query.Split('&').Select(p => p.Split('=')).Select(p => new KeyValuePair<string, string>(Uri.UnescapeDataString(p[0]), Uri.UnescapeDataString(p.Length > 1 ? p[1] : ""))).ToList();
        }

        private static string Value(List<KeyValuePair<string, string>> fields, string key)
        {
            // Throws when the key is absent, failing the test at that field.
            return fields.First(f => f.Key == key).Value;
        }

        private static string SavedFile(string type)
        {
            return Path.Combine(Application.persistentDataPath, "statistic", type + ".txt");
        }

        private static bool SavedContains(string type, string text)
        {
            try
            {
                // The app may be writing the file at that moment; an IOException counts as not yet
                // saved.
                return File.Exists(SavedFile(type)) && File.ReadAllText(SavedFile(type)).Contains(text);
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Pauses and resumes the app, which sends the statistics, until done: a send still running
        /// from before makes a worker skip a pause's send.
        /// </summary>
        private static void PauseUntil(Func<bool> done)
        {
            App.RunUntil(() =>
            {
                Host.Pause(true);
                Host.Pause(false);
                return done();
            });
        }

        private static void PressKey(KeyCode key)
        {
            // Held for one frame and released for the next, so input reads a press followed by a
            // release.
            Input.SetKey(key, true);
            Host.RunFrame();
            Input.SetKey(key, false);
            Host.RunFrame();
        }

        [Fact]
        public void ClickShowAndErrorAreSavedWhileTheServerFailsAndSentWithTheirFieldsOnTheNextPause()
        {
            App.Start();
            App.RunUntil(() => ScriptManager.GetInstance().CameraController.CheckInputCancel());
            using (var listener = new StatisticListener())
            {
                // Click: the back key on the health-tip page.
                PageCtrlManager.GetInstance().SwitchToPage(PageType.HealTip, WidgetType.None,
                    new Navigator(ViewType.SelectFilm, PageType.HealTip, ViewType.SelectFilm, PageType.Recommend, WidgetType.None, null, true), null);
                PressKey(KeyCode.Escape);
                // On the phone the back key also leaves for the 2D side; the phone side's
                // Enter3DView (its panel closed) brings the 3D scene back.
                App.PostNativeMessage("NativeMessageManager_Enter3DView", "{\"BizId\":\"NativeClosedMessage\",\"BizParam\":\"{}\"}");
                App.RunUntil(() => ScriptManager.GetInstance().SceneMgr.CurrentSceneType == SceneType.ThreeDScene);
                ViewManager.GetInstance().AutoBack();
                Assert.Equal(PageType.Recommend, PageCtrlManager.GetInstance().CurrentPage);
                // Show: asked of the service directly, with values of its own.
                VRServiceManager.GetStatisticService().OnActionShow("vr_test_show", "vr_hmpg", "vr_test_block", "vr_test_seat", "home");
                // Error: a pool task that throws.
                bool answered = false;
                VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.IO, p => throw new InvalidOperationException("statistic test failure"), (h, s, o) => answered = true, "test.statistic.error");
                App.RunUntil(() => answered);

                listener.Fail = true;
                // The saved cache keeps values query-escaped, so spaces appear as %20.
                PauseUntil(() => listener.Refused.Contains("act") && listener.Refused.Contains("err")
                    && SavedContains("act", "rseat=vr_back") && SavedContains("act", "rpage=vr_test_show") && SavedContains("err", "statistic%20test%20failure"));

                listener.Fail = false;
                PauseUntil(() => listener.Find("act", "rseat", "vr_back") != null && listener.Find("act", "rpage", "vr_test_show") != null && listener.Find("err", "ec", "1") != null);

                var click = listener.Find("act", "rseat", "vr_back");
                // Six fields shared by every record come first, then the click's own t, rpage,
                // block and rseat.
                Assert.Equal(new[] { "v", "de", "stime", "nu", "net_work", "rn", "t", "rpage", "block", "rseat" }, click.Select(f => f.Key).Take(10));
                Assert.Equal("20", Value(click, "t"));
                Assert.Equal("vr_health", Value(click, "rpage"));
                Assert.Equal("vr_auxiarea", Value(click, "block"));
                Assert.Equal(VRServiceManager.GetSystemInfoService().AppVersionNameWithoutSuffix, Value(click, "v"));
                Assert.Equal(VRServiceManager.GetSystemInfoService().StatisticGUID, Value(click, "de"));

                var show = listener.Find("act", "rpage", "vr_test_show");
                // Skip(6) passes over the shared v, de, stime, nu, net_work and rn.
                Assert.Equal(new[] { "t", "rpage", "s2", "s3", "s4", "vr_cj" }, show.Select(f => f.Key).Skip(6));
                Assert.Equal(new[] { "22", "vr_test_show", "vr_hmpg", "vr_test_block", "vr_test_seat", "home" }, show.Select(f => f.Value).Skip(6));

                var error = listener.Find("err", "ec", "1");
                Assert.Equal(new[] { "ec", "excptnnm", "errers" }, error.Select(f => f.Key).Skip(6));
                Assert.Contains("statistic test failure", Value(error, "excptnnm"));
                // Once sent, the records are no longer in the saved cache.
                App.RunUntil(() => !SavedContains("act", "rseat=vr_back") && !SavedContains("err", "statistic%20test%20failure"));
            }
        }

        [Fact]
        public void ContinueStartDaysRiseOnTheNextDayAndStartAgainAfterAGap()
        {
            App.Start();
            const string DaysKey = "PrefKeyContinueStartupDays", DateKey = "PrefKeyLastStartupDate";
            // Current values are kept so the finally block can restore them.
            int oldDays = PlayerPrefs.GetInt(DaysKey, 1);
            string oldDate = PlayerPrefs.GetString(DateKey, "1970,1,1");
            // Dates are stored as unpadded year, month and day joined by commas.
            Func<int, string> daysAgo = n => { DateTime d = DateTime.Now.AddDays(-n); return d.Year + "," + d.Month + "," + d.Day; };
            try
            {
                PlayerPrefs.SetInt(DaysKey, 3);
                // Last start yesterday with 3 days counted, so this start makes 4 and stores
                // today.
                PlayerPrefs.SetString(DateKey, daysAgo(1));
                VRServiceManager.GetSystemInfoService().OnApplicationStart();
                Assert.Equal(4, PlayerPrefs.GetInt(DaysKey));
                Assert.Equal(daysAgo(0), PlayerPrefs.GetString(DateKey));

                // A second start on the same day keeps the count.
                VRServiceManager.GetSystemInfoService().OnApplicationStart();
                Assert.Equal(4, PlayerPrefs.GetInt(DaysKey));

                // A two-day gap resets the count to 1.
                PlayerPrefs.SetString(DateKey, daysAgo(2));
                VRServiceManager.GetSystemInfoService().OnApplicationStart();
                Assert.Equal(1, PlayerPrefs.GetInt(DaysKey));
            }
            finally
            {
                PlayerPrefs.SetInt(DaysKey, oldDays);
                PlayerPrefs.SetString(DateKey, oldDate);
            }
        }

        [Fact]
        public void DeviceInfoDerivesTheVersionNameVariantsAndCreatesTheStorageFolders()
        {
            App.Start();
            SystemInfoService running = VRServiceManager.GetSystemInfoService();
            Assert.Equal(Application.version, running.AppVersionName);
            foreach (SystemInfoService.LocalStorageType type in Enum.GetValues(typeof(SystemInfoService.LocalStorageType)))
            {
                string folder = running.GetLocalStoragePathByModuleType(type);
                Assert.Equal(Path.Combine(Application.persistentDataPath, type.ToString()), folder);
                Assert.True(Directory.Exists(folder), folder);
            }

            // The variants of a prefixed, suffixed name, as a service made by the factory derives them.
            string oldVersion = Application.version;
            // A second instance, so the running service's version fields stay untouched.
            SystemInfoService info = SystemInfoService.Create();
            try
            {
                // The YK. prefix and the (Beta) suffix are stripped in turn, and leading zeros
                // dropped from each part: 01.09.0 becomes 1.9.0.
                Application.version = "YK.01.09.0(Beta)";
                info.Initialize(null);
            }
            finally
            {
                Application.version = oldVersion;
                // The extra service's pause, resume and quit handlers are removed again, so only
                // the running service answers later events.
                VRServiceManager.GetGameObjectService().UnregisterEventAction(GameObjectService.EventType.EVENT_ON_RESUME, info.OnApplicationResume);
                VRServiceManager.GetGameObjectService().UnregisterEventAction(GameObjectService.EventType.EVENT_ON_PAUSE, info.OnApplicationPause);
                VRServiceManager.GetGameObjectService().UnregisterEventAction(GameObjectService.EventType.VRAPP_QUIT, info.OnApplicationQuit);
            }
            Assert.Equal("YK.01.09.0(Beta)", info.AppVersionName);
            Assert.Equal("YK.01.09.0", info.AppVersionNameWithoutSuffix);
            Assert.Equal("01.09.0", info.AppVersionNameWithoutPrefixSuffix);
            Assert.Equal("1.9.0", info.AppVersionNameWithoutPrefixSuffixZero);
            Assert.Equal("YK.01.09.0(Beta)", info.GetAppVersionNameForTVApi());
        }

        private class CountingPage : DynamicPage
        {
            public int Updates;
            public void StartUpdate() { Updates++; }
        }

        [Fact]
        public void RegisteredPagesRefreshOnTheirIntervalUntilHiddenOrRemoved()
        {
            App.Start();
            PageRefreshService service = VRServiceManager.GetPageRefreshService();
            CountingPage removed = new CountingPage(), hidden = new CountingPage(), kept = new CountingPage(), slow = new CountingPage();
            // An interval of 0 makes a page due at once; slow keeps the default interval, which
            // the test expects not to elapse within its waits.
            service.RegisterPageRefresh(removed, 0);
            service.RegisterPageRefresh(hidden, 0);
            service.RegisterPageRefresh(kept, 0);
            service.RegisterPageRefresh(slow);
            try
            {
                service.HidePage(hidden, true);
                App.RunUntil(() => removed.Updates > 0 && kept.Updates > 0, 12f);
                service.ExitPage(removed);
                int keptAt = kept.Updates;
                App.RunUntil(() => kept.Updates > keptAt, 12f);
                // The removed page refreshed once before ExitPage and never after.
                Assert.Equal(1, removed.Updates);
                Assert.Equal(0, hidden.Updates);
                Assert.Equal(0, slow.Updates);
                Assert.False(service.HasCurPage(removed));
            }
            finally
            {
                // Exits again on every page, including ones already exited, so a failed assert
                // leaves no page registered.
                service.ExitPage(removed);
                service.ExitPage(hidden);
                service.ExitPage(kept);
                service.ExitPage(slow);
            }
        }

        [Fact]
        public void SavedRecordsKeepTheirValuesWhenTheNextStartLoadsAndSendsThem()
        {
            App.Start();
            using (var listener = new StatisticListener())
            {
                // The title holds &, =, a newline and a %, to check that escaping survives saving,
                // loading and sending.
                const string Title = "saved & loaded = same\nsecond line %41", Next = "next_saved_record";
                UnityEngine.Util.SendPingbackWithLog(Title, "at a\r\nat b");
                UnityEngine.Util.SendPingbackWithLog(Next, "at c");
                listener.Fail = true;
                // Saved text is escaped, so the title is searched for in its Uri.EscapeDataString
                // form.
                PauseUntil(() => listener.Refused.Contains("err") && SavedContains("err", Uri.EscapeDataString(Title)) && SavedContains("err", Next));

                // The next start's worker reads the saved cache once this run's saves have settled, and
                // sends it; a quit's save while the server has not yet answered keeps the records.
                App.RunUntil(() => DateTime.UtcNow - File.GetLastWriteTimeUtc(SavedFile("err")) > TimeSpan.FromMilliseconds(200));
                listener.Fail = false;
                // The listener stalls on Next's record, freezing the worker between its two sends.
                listener.Hold = Next;
                var nextStart = new ErrStatisticWorker();
                nextStart.LoadStatistic();
                nextStart.CheckSendStatistic();
                App.RunUntil(() => listener.Held);
                // A record the server took left the file before the next was sent.
                Assert.False(SavedContains("err", Uri.EscapeDataString(Title)));
                // Saving while Next's send is still unanswered keeps Next in the file.
                nextStart.SaveStatisticTask(null);
                Assert.True(SavedContains("err", Next));
                listener.Hold = null;
                App.RunUntil(() => listener.Find("err", "excptnnm", Next) != null);
                var error = listener.Find("err", "excptnnm", Title);
                Assert.Equal("at a\r\nat b", Value(error, "errers"));
                // An error record has no t field: the shared six are followed directly by ec,
                // excptnnm and errers.
                Assert.Equal(new[] { "v", "de", "stime", "nu", "net_work", "rn", "ec", "excptnnm", "errers" }, error.Select(f => f.Key));
            }
        }

        [Fact]
        public void APageShownAndTheVideosPlayedOnItReachTheListenerAsShowPlayAndLocalPlayRecords()
        {
            App.Start();
            Transform list = null;
            // The card's first page (a swipe may have turned it), by its up arrow.
            // River Town: the first page's free album (a VIP album does not play for a user not signed in).
            App.RunUntil(() => GameObject.Find("ThreeDWidgets") != null && (list = GameObject.Find("ThreeDWidgets").transform.Find("primaryRecommend/list")) != null && list.gameObject.activeInHierarchy
                && (list.Find("poster3/nameText").GetComponent<UnityEngine.UI.Text>().text == "River Town" || !list.Find("up").GetComponent<VRStandardAssets.Utils.VRInteractiveItem>().Click()), 20);
            Transform poster = list.Find("poster3");
            // A second for the answers of earlier showings of the home page to come in.
            DateTime settled = DateTime.Now.AddSeconds(1);
            App.RunUntil(() => DateTime.Now > settled);
            string file = Path.GetTempFileName();
            // The 1234 bytes and the .tmp extension of a temp file are what the local-play record
            // must report as size and ext.
            File.WriteAllBytes(file, new byte[1234]);
            // The video page's show names the click that opened it: the poster's seat on the home page.
            Func<(string type, List<KeyValuePair<string, string>> fields), bool> IsShow = r => r.type == "act"
                && r.fields.Skip(6).Take(5).Select(f => f.Value).SequenceEqual(new[] { "22", "vr_videoplay", "vr_hmpg", "vr_rec", "vr_play" });
            // Earlier plays of the album send their own records: this one played at least 300 ms.
            Func<(string type, List<KeyValuePair<string, string>> fields), bool> IsPlay = r => r.type == "ply"
                && Value(r.fields, "aid") == "10002" && long.Parse(Value(r.fields, "tm")) >= 300 && long.Parse(Value(r.fields, "tm")) < 10000;
            using (var listener = new StatisticListener())
            {
                try
                {
                    // A poster's album, then a local file, each played a moment and left: the video
                    // page records what it played.
                    Action[] plays =
                    {
                        () => Assert.True(poster.GetComponent<VRStandardAssets.Utils.VRInteractiveItem>().Click()),
                        () => ViewManager.GetInstance().SwithchToView(ViewType.PlayFilm, PageType.VideoPage, WidgetType.None, new VideoPlayData.VideoInfoData(file, "statistic clip", 0, 0, 0, 0, 0, 0, 0, 0, null)),
                    };
                    foreach (Action play in plays)
                    {
                        play();
                        App.RunUntil(() => VideoPlayWidgetCtrl.CurrentPage != null && VideoPlayWidgetCtrl.CurrentPage.VideoCtrl.Status == VideoController.VideoStatus.Playing);
                        DateTime until = DateTime.Now.AddMilliseconds(300);
                        App.RunUntil(() => DateTime.Now > until);
                        ViewManager.GetInstance().BackToHome();
                        Host.RunFrames(2);
                    }
                    // Each pause sends the pending records; the loop repeats until the play, local
                    // play and show records have all arrived.
                    App.RunUntil(() =>
                    {
                        Host.Pause(true);
                        Host.Pause(false);
                        return listener.Sent.Any(IsPlay) && listener.Find("localplay", "name", "statistic clip") != null && listener.Sent.Any(IsShow);
                    });
                    var record = listener.Sent.First(IsPlay).fields;
                    // Record kinds are told apart by t: 20 for a click, 22 for a show, 4 for a
                    // play.
                    Assert.Equal("4", Value(record, "t"));
                    Assert.Equal("2", Value(record, "c1"));
                    var local = listener.Find("localplay", "name", "statistic clip");
                    Assert.Equal("1234", Value(local, "size"));
                    Assert.Equal("tmp", Value(local, "ext"));
                    Assert.InRange(long.Parse(Value(local, "ptm")), 300, 10000);
                }
                finally
                {
                    ViewManager.GetInstance().BackToHome();
                    File.Delete(file);
                }
            }
        }
    }
}
