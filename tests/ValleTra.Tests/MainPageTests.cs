using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ValleTra.ThreeD;
using ValleTra.ThreeD.Widgets;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;
using Xunit;

namespace ValleTra.Tests
{
    /// <summary>
    /// The main page and the 3D widgets around it, built from the prefab descriptions under
    /// src/Resources/Prefabs.
    /// </summary>
    public class MainPageTests
    {
        /// <summary>
        /// A widget's object (or a part of it by path), shown or hidden.
        /// </summary>
        private static GameObject Widget(string path)
        {
            // Null until the widget root is loaded or while the path is missing, so polling
            // predicates can call this before the page exists.
            GameObject root = GameObject.Find("ThreeDWidgets");
            Transform found = root == null ? null : root.transform.Find(path);
            return found == null ? null : found.gameObject;
        }

        /// <summary>
        /// Null when the part is missing; a part that exists must carry a Text component.
        /// </summary>
        private static string Text(GameObject root, string path)
        {
            Transform t = root.transform.Find(path);
            return t == null ? null : t.GetComponent<Text>().text;
        }

        private static void ShowHomePage()
        {
            // Each call shows the recommend page again, which is how these tests make it load its
            // cards again.
            PageCtrlManager.GetInstance().ShowPage(new Navigator(ViewType.SelectFilm, PageType.Recommend, ViewType.SelectFilm, PageType.Recommend, WidgetType.None, null, false), true);
        }

        private static bool Click(GameObject button)
        {
            // The item's own result is returned so tests can assert it or poll on it; the object
            // must carry a VRInteractiveItem.
            return button.GetComponent<VRInteractiveItem>().Click();
        }

        private static List<RecommendItemCtrl> Slots(GameObject widget)
        {
            // Inactive slots are included, so a hidden slot keeps its place in hierarchy order and
            // indexes stay fixed.
            return widget.GetComponentsInChildren<RecommendItemCtrl>(true).ToList();
        }

        [Fact]
        public void MainPageFillsItsPostersFromTheRecommendCardAndShowsTheNoNetworkTipOnFirstUse()
        {
            App.Start();
            // The posters fill in parallel: wait for all four.
            string[] names = { "Aurora Sky", "Night Concert", "Match Tonight", "River Town" };
            GameObject[] posters = null;
            // The first load of the card gets the longer limit of 20.
            App.RunUntil(() =>
            {
                // The posters are looked up on every poll because they may not exist on the first
                // ones.
                posters = Enumerable.Range(0, 4).Select(i => Widget("primaryRecommend/list/poster" + i)).ToArray();
                return posters.All(p => p != null) && posters.Select(p => Text(p, "nameText")).SequenceEqual(names);
            }, 20);
            Assert.Equal("VIP", Text(posters[0], "cornerPayType"));
            Assert.Equal("全景", Text(posters[0], "corner3DType"));
            // The first poster is not live, so its live-time corner stays hidden.
            Assert.False(posters[0].transform.Find("cornerLiveTime").gameObject.activeSelf);
            Assert.Equal("直播", Text(posters[1], "cornerContent"));
            Assert.Equal("直播中 共有 2万人正在看", Text(posters[1], "cornerLiveTime"));
            Assert.StartsWith("直播未开始", Text(posters[2], "cornerLiveTime"));
            Assert.Equal("专题", Text(posters[3], "cornerContent"));
            // Nothing is queued for download, so every poster offers its download button.
            Assert.All(posters, p => Assert.True(p.transform.Find("download").gameObject.activeSelf));
            Assert.All(posters, p => Assert.False(p.transform.Find("downloaded").gameObject.activeSelf));

            // The model was made on this device's first run, so offline it reports no network
            // without asking the content API.
            Application.internetReachability = NetworkReachability.NotReachable;
            // The finally block restores reachability and hides the toast even when an assertion
            // fails, so later tests are not left offline.
            try
            {
                ShowHomePage();
                App.RunUntil(() => ToastManager.GetInstance().CurrentToast != null && ToastManager.GetInstance().CurrentToast.Text == "Oops, 当前无网络连接请检查");
                // Offline, the list stays hidden.
                Assert.False(Widget("primaryRecommend/list").activeSelf);
            }
            finally
            {
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                // Hidden here so a later wait on the current toast does not find this one.
                ToastManager.GetInstance().CurrentToast.Hide();
            }
            // With the network back, showing the page again brings the list back.
            ShowHomePage();
            App.RunUntil(() => Widget("primaryRecommend/list").activeSelf);
        }

        [Fact]
        public void LeftRecommendCardFillsItsSlotsFromItsCard()
        {
            App.Start();
            App.RunUntil(() => Widget("letftRecommendPoster") != null && Widget("letftRecommendPoster").activeSelf, 20);
            List<RecommendItemCtrl> slots = Slots(Widget("letftRecommendPoster"));
            // The card fills its slots in order; it has three albums, so the fourth slot is hidden.
            App.RunUntil(() => slots[0].mItemView.Title.text == "River Town");
            Assert.Equal(new[] { "River Town", "Glacier 360", "Harbor Lights" }, slots.Take(3).Select(s => s.mItemView.Title.text));
            Assert.False(slots[3].gameObject.activeSelf);
        }

        [Fact]
        public void RightRecommendCardFillsFromItsCardAndBothCardsUseTheCacheOnlyWithinItsWindow()
        {
            App.Start();
            App.RunUntil(() => Widget("rightRecommendPoster") != null && Widget("rightRecommendPoster").activeSelf, 20);
            List<RecommendItemCtrl> slots = Slots(Widget("rightRecommendPoster"));
            string[] keys = { "LeftRecommendQueryTime", "RightRecommendQueryTime" };
            // A null entry means the key was absent; the finally block then deletes it instead of
            // writing a value.
            string[] saved = keys.Select(k => PlayerPrefs.HasKey(k) ? PlayerPrefs.GetString(k) : null).ToArray();
            // Each card's stored query time set to the given one, then the page shown again until
            // the right card, hidden first, shows and fills its slots from its card.
            void ShowWithQueryTime(string time)
            {
                Array.ForEach(keys, k => PlayerPrefs.SetString(k, time));
                // The right card is hidden first, so its shown state in the wait below proves it
                // was shown again.
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.RightRecommend);
                ShowHomePage();
                // The wait needs every slot's title, not just the card being shown.
                App.RunUntil(() => Widget("rightRecommendPoster").activeSelf && slots.All(s => s.mItemView.Title.text != string.Empty));
                Assert.Equal(new[] { "Harbor Lights", "River Town", "Glacier 360" }, slots.Select(s => s.mItemView.Title.text));
            }
            try
            {
                // A minute after the last query each card asks the server, which renews its time.
                ShowWithQueryTime(DateTime.Now.AddMinutes(-1).ToString());
                // A renewed time lies within six seconds of now; the old one was a minute back.
                Assert.All(keys, k => Assert.InRange(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString(k)), TimeSpan.Zero, TimeSpan.FromSeconds(6)));
                Assert.True(VRServiceManager.GetTVApiService().CheckCardContentHaveCache(0, "card-main", 0));

                // Two seconds after it, within the window, each reads its cache: the time stays.
                string recent = DateTime.Now.AddSeconds(-2).ToString();
                ShowWithQueryTime(recent);
                // The stored string is compared exactly, because a renewal writes the current time
                // in its place.
                Assert.All(keys, k => Assert.Equal(recent, PlayerPrefs.GetString(k)));
            }
            finally
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    if (saved[i] == null) PlayerPrefs.DeleteKey(keys[i]); else PlayerPrefs.SetString(keys[i], saved[i]);
                }
                Host.RunFrame();
            }
        }

        [Fact]
        public void CategoryTabsNameTheListCardsPageUpAndDownAndTellTheLandscapeListTheCard()
        {
            App.Start();
            PageCtrlManager.GetInstance().SwitchToPage(PageType.Second, WidgetType.None, null, null);
            try
            {
                App.RunUntil(() => Widget("ListPageLandScape") != null && Widget("listTab") != null && Widget("listTab").activeSelf);
                GameObject landscape = Widget("ListPageLandScape");
                List<RecommendItemCtrl> slots = Slots(landscape);
                GameObject root = Widget("listTab");
                ListTabPage[] pages = root.GetComponentsInChildren<ListTabPage>(true);
                // Each label shows five characters, and the strings are compared as shown.
                Assert.Equal(new[] { "Movie", "Serie", "Live " }, pages[0].Labels.Select(l => l.text));
                // On the first page only the down arrow takes gaze.
                Assert.False(root.transform.Find("up").GetComponent<BoxCollider>().enabled);
                Assert.True(root.transform.Find("down").GetComponent<BoxCollider>().enabled);

                // A swipe up selects the next tab; the landscape list shows that tab's card.
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.UP);
                App.RunUntil(() => slots[0].mItemView.Title.text == "River Town");
                Assert.Equal(new[] { "River Town", "Glacier 360", "Harbor Lights" }, slots.Select(s => s.mItemView.Title.text));
                Assert.True(landscape.activeSelf);

                // Past the page's last tab the next page slides in with the remaining cards.
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.UP);
                // The second swipe reaches the page's third and last tab; the third goes past it.
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.UP);
                // The current button is static, so it is compared by reference to the new page's
                // first button.
                App.RunUntil(() => pages[1].gameObject.activeSelf && pages[1].Labels[0].text == "Top r" && ListTabWidget.mCurBtn == pages[1].Buttons[0]);
                Assert.Equal("New r", pages[1].Labels[1].text);
                // The second page has two tabs, so its third label is hidden.
                Assert.False(pages[1].Labels[2].gameObject.activeSelf);
                // On the last page the arrows swap: only up takes gaze.
                Assert.True(root.transform.Find("up").GetComponent<BoxCollider>().enabled);
                Assert.False(root.transform.Find("down").GetComponent<BoxCollider>().enabled);
                App.RunUntil(() => slots[0].mItemView.Title.text == "Harbor Lights");

                // A swipe down from the first tab goes back a page, to its last tab.
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.DOWN);
                // Buttons[2] is the first page's third tab.
                App.RunUntil(() => ListTabWidget.mCurBtn == pages[0].Buttons[2]);
                Assert.Equal("Movie", pages[0].Labels[0].text);
            }
            finally
            {
                // Returning home in the finally block lets the next test start from the main page.
                ViewManager.GetInstance().BackToHome();
                Host.RunFrame();
            }
        }

        [Fact]
        public void WatchHistoryPanelAndPageFillFromPlayRecordsAndAnItemOpensItsVideo()
        {
            App.Start();
            // A poster of the main page's history panel opens its album once the records are in.
            App.RunUntil(() => Widget("history/poster1/play") != null, 20);
            try
            {
                // The play button shows while the gaze is on the poster.
                App.RunUntil(() =>
                {
                    Widget("history/poster1").GetComponent<VRInteractiveItem>().Over();
                    return Click(Widget("history/poster1/play")) && PageCtrlManager.GetInstance().CurrentPage == PageType.VideoPage;
                });
                Assert.Equal(ViewType.PlayFilm, ViewManager.GetInstance().CurrentView);
            }
            finally
            {
                ViewManager.GetInstance().BackToHome();
                Host.RunFrame();
            }

            PageCtrlManager.GetInstance().SwitchToPage(PageType.History, WidgetType.PrimaryHistory, null, null);
            try
            {
                App.RunUntil(() => Widget("listPageVertical") != null);
                SubHistoryPageItem[] tiles = Widget("listPageVertical").GetComponentsInChildren<SubHistoryPageItem>(true);
                // The tiles come in hierarchy order, so the first one is the latest record.
                App.RunUntil(() => tiles[0].GetComponent<TextMesh>().text == "River Town");
                Assert.Equal(new[] { "River Town", "Harbor Lights", "Glacier 360", "Weekend Show" }, tiles.Select(t => t.GetComponent<TextMesh>().text));

                // Six records on four tiles: a swipe up turns to the last two, down back to the first.
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.UP);
                Assert.Equal(new[] { "Long River", "City Walks" }, tiles.Take(2).Select(t => t.GetComponent<TextMesh>().text));
                Assert.False(tiles[2].gameObject.activeSelf);
                Assert.False(tiles[3].gameObject.activeSelf);
                // On the last page another swipe up leaves it unchanged.
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.UP);
                Assert.Equal("Long River", tiles[0].GetComponent<TextMesh>().text);
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.DOWN);
                Assert.Equal("River Town", tiles[0].GetComponent<TextMesh>().text);
                // Back on the first page, all four tiles show again.
                Assert.True(tiles[3].gameObject.activeSelf);

                App.GazeClick(tiles[1].transform.Find("listPagePostPlay").gameObject);
                Assert.Equal(ViewType.PlayFilm, ViewManager.GetInstance().CurrentView);
                Assert.Equal(PageType.VideoPage, PageCtrlManager.GetInstance().CurrentPage);
            }
            finally
            {
                // The head is set back to straight ahead after the gaze clicks, so later tests
                // start from there.
                Gvr.Internal.BaseVRDevice.GetDevice().HeadRotation = Quaternion.identity;
                ViewManager.GetInstance().BackToHome();
                Host.RunFrame();
            }
            // Returning home selects the recommend page again.
            Assert.Equal(PageType.Recommend, PageCtrlManager.GetInstance().CurrentPage);
        }

        [Fact]
        public void DetailBlankPageShowsLoadingThenTheErrorAndItsRetryAsksAgain()
        {
            App.Start();
            // Counts the calls of whichever retry callback the page holds.
            int requests = 0;
            BasePageCtrl page = PageCtrlManager.GetInstance().CurrentPageBaseCtrl;
            page.ShowWidget(WidgetType.DetailPageBlank, new DetailBlankParam(DetailBlankPageSource.SourceDetail, DetailBlankPageType.TypeLoading, null));
            try
            {
                App.RunUntil(() => Widget("blank") != null && Widget("blank").activeSelf);
                GameObject blank = Widget("blank");
                Assert.True(blank.transform.Find("blank/loading").gameObject.activeSelf);
                // blank1 is the error part; it stays hidden while the page is loading.
                Assert.False(blank.transform.Find("blank/blank1").gameObject.activeSelf);

                // The request failed: the error page's retry runs the request again.
                page.SendMessageToWidget(WidgetType.DetailPageBlank, new WidgetMessageData(WidgetType.None, WidgetMessageKey.DetailBlankToNetworkError,
                    new DetailBlankParam(DetailBlankPageSource.SourceDetail, DetailBlankPageType.TypeNetworkError, null, () => requests++)));
                Assert.True(blank.transform.Find("blank/blank1").gameObject.activeSelf);
                Assert.True(Click(blank.transform.Find("blank/blank1/retryButton").gameObject));
                // One click runs the retry once.
                Assert.Equal(1, requests);

                // Shown straight on the error page (an empty page), its retry is the shown one's.
                page.ShowWidget(WidgetType.DetailPageBlank, new DetailBlankParam(DetailBlankPageSource.SourceDetail, DetailBlankPageType.TypeNetworkError, null, () => requests += 10));
                Assert.True(Click(blank.transform.Find("blank/blank1/retryButton").gameObject));
                // 11 is 1 + 10: only the new callback ran. The replaced one would have made it 12.
                Assert.Equal(11, requests);
            }
            finally
            {
                // The blank widget is hidden in the finally block so later tests do not find it
                // shown.
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.DetailPageBlank);
            }
        }

        [Fact]
        public void BottomBarLeavesForThe2DSceneAndTheDebugPanelSetsTheBackDoor()
        {
            App.Start();
            App.RunUntil(() => Widget("BottomNavBar") != null && Widget("BottomNavBar").activeSelf, 20);
            SceneManager scenes = ScriptManager.GetInstance().SceneMgr;
            // The quit click switches scenes straight away, so the scene type is checked right
            // after it.
            Assert.True(Click(Widget("BottomNavBar/bar/quit")));
            try
            {
                Assert.Equal(SceneType.TwoDScene, scenes.CurrentSceneType);
            }
            finally
            {
                // Going back to the previous scene restores the 3D scene even when the check
                // fails.
                scenes.SwitchToPreviousScene();
            }
            Assert.Equal(SceneType.ThreeDScene, scenes.CurrentSceneType);

            // -1 and null mean the key was absent; the finally block then deletes it instead of
            // writing a value.
            int server = PlayerPrefs.GetInt(PlayerPrefsKey.BackDoorServerPrefStr, -1);
            string pingback = PlayerPrefs.GetString(PlayerPrefsKey.BackDoorPingbackPrefStr, null);
            int logLevel = PlayerPrefs.GetInt(PlayerPrefsKey.BackDoorLogLevelPrefStr, -1);
            PageCtrlManager.GetInstance().CurrentPageBaseCtrl.ShowWidget(WidgetType.DebugWidget);
            try
            {
                App.RunUntil(() => Widget("DebugPanel") != null);
                DebugPanel panel = Widget("DebugPanel").GetComponent<DebugPanel>();
                Assert.True(Click(panel.BackendSwitchTest.gameObject));
                Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKey.BackDoorServerPrefStr, -1));
                // Release after test shows that each button writes its own value rather than
                // toggling one.
                Assert.True(Click(panel.BackendSwitchRelease.gameObject));
                Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKey.BackDoorServerPrefStr, -1));
                Assert.True(Click(panel.StatisticSwitchTest.gameObject));
                Assert.Equal("4", PlayerPrefs.GetString(PlayerPrefsKey.BackDoorPingbackPrefStr, null));
                Assert.True(Click(panel.LogLevelSwitchWarning.gameObject));
                Assert.Equal(5, PlayerPrefs.GetInt(PlayerPrefsKey.BackDoorLogLevelPrefStr, -1));
            }
            finally
            {
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.DebugWidget);
                if (server < 0) PlayerPrefs.DeleteKey(PlayerPrefsKey.BackDoorServerPrefStr); else PlayerPrefs.SetInt(PlayerPrefsKey.BackDoorServerPrefStr, server);
                if (pingback == null) PlayerPrefs.DeleteKey(PlayerPrefsKey.BackDoorPingbackPrefStr); else PlayerPrefs.SetString(PlayerPrefsKey.BackDoorPingbackPrefStr, pingback);
                if (logLevel < 0) PlayerPrefs.DeleteKey(PlayerPrefsKey.BackDoorLogLevelPrefStr); else PlayerPrefs.SetInt(PlayerPrefsKey.BackDoorLogLevelPrefStr, logLevel);
            }
        }

        /// <summary>
        /// No Lua widget of the program's is in the build yet; this one names the entry file the
        /// Lua recommend widget's config gives.
        /// </summary>
        private class EntryLuaWidget : LuaWidget
        {
            /// <summary>
            /// Both names come from the Lua recommend widget's config, so the files this test
            /// writes match what the widget reads.
            /// </summary>
            public override string AbName { get { return AlienRecommendConfig.AlienAssetBundleName; } }
            public override string LuaEntry { get { return AlienRecommendConfig.AlienLuaEntry; } }
        }

        [Fact]
        public void ALuaWidgetLoadsAndRunsItsEntryScript()
        {
            App.Start();
            // The widget looks for its entry under the resources folder, in a folder named after
            // the bundle.
            string folder = System.IO.Path.Combine(Host.ResourcesFolder, AlienRecommendConfig.AlienAssetBundleName);
            string script = System.IO.Path.Combine(folder, AlienRecommendConfig.AlienLuaEntry);
            System.IO.Directory.CreateDirectory(folder);
            // The script prints 6 * 7 = 42, so the log line proves it ran, not only that it
            // loaded.
            System.IO.File.WriteAllText(script, "local answer = 6 * 7\nprint('entry ran ' .. answer)\n");
            var logs = new List<string>();
            Application.LogCallback onLog = (text, stack, type) => logs.Add(text);
            // Subscribed before the load so no line is missed, and removed in the finally block.
            Application.logMessageReceived += onLog;
            try
            {
                new EntryLuaWidget().LoadLuaEntryFile();
                // The script's print reaches the Unity log with the "[lua] " prefix.
                App.RunUntil(() => logs.Contains("[lua] entry ran 42"));
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                // The bundle is unloaded so a later load reads the files again.
                ScriptManager.GetInstance().ResMgr.UnloadAssetBundle(AlienRecommendConfig.AlienAssetBundleName);
                System.IO.File.Delete(script);
                // The folder is deleted only when empty, so anything else already in it is kept.
                if (System.IO.Directory.GetFileSystemEntries(folder).Length == 0)
                {
                    System.IO.Directory.Delete(folder);
                }
            }
        }

        [Fact]
        public void RecommendPostersPageThroughTheCardByArrowAndSwipeAndAPosterClickPlaysItsAlbum()
        {
            App.Start();
            // Reads all four titles again on every call; a missing poster makes Text fail, which
            // is why the first wait checks poster3 before the titles.
            string[] Titles() => Enumerable.Range(0, 4).Select(i => Text(Widget("primaryRecommend/list/poster" + i), "nameText")).ToArray();
            App.RunUntil(() => Widget("primaryRecommend/list/poster3") != null && Titles()[3] == "River Town", 20);
            // A second for the answers of earlier showings of the page to come in.
            DateTime settled = DateTime.Now.AddSeconds(1);
            App.RunUntil(() => DateTime.Now > settled);
            var started = new List<VideoPlayData.VideoInfoData>();
            // The receiver is registered after the page settles, so only starts caused by the
            // click below are recorded.
            MessageService.MessageReceiver onStarted = msg => started.Add((VideoPlayData.VideoInfoData)msg);
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnVideoStarted, onStarted);
            try
            {
                // The card holds nine albums: two pages of four (the model keeps whole pages). Each page
                // is let fill in whole before the next turn.
                string[] first = { "Aurora Sky", "Night Concert", "Match Tonight", "River Town" }, second = { "Harbor Lights", "Glacier 360", "Weekend Show", "Long River" };
                Assert.True(Click(Widget("primaryRecommend/list/down")));
                App.RunUntil(() => Titles().SequenceEqual(second));
                // On the last page a swipe up leaves the titles as they are; five frames give it
                // time to change if it would.
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.UP);
                Host.RunFrames(5);
                Assert.Equal("Long River", Titles()[3]);
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.DOWN);
                // A swipe down goes back a page, just as the up arrow does.
                App.RunUntil(() => Titles().SequenceEqual(first));
                Assert.True(Click(Widget("primaryRecommend/list/down")));
                App.RunUntil(() => Titles().SequenceEqual(second));
                Assert.True(Click(Widget("primaryRecommend/list/up")));
                App.RunUntil(() => Titles().SequenceEqual(first));

                // Poster3 of the first page is "River Town", the album whose start is checked
                // below.
                App.GazeClick(Widget("primaryRecommend/list/poster3"));
                Assert.Equal(ViewType.PlayFilm, ViewManager.GetInstance().CurrentView);
                App.RunUntil(() => started.Count > 0);
                Assert.Equal("River Town", started[0].AlbumAbstract.name);
            }
            finally
            {
                VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnVideoStarted, onStarted);
                Gvr.Internal.BaseVRDevice.GetDevice().HeadRotation = Quaternion.identity;
                ViewManager.GetInstance().BackToHome();
                Host.RunFrame();
            }
        }

        [Fact]
        public void AShownCardPagePastItsRefreshIntervalLoadsItsCardsAgain()
        {
            App.Start();
            ShowHomePage();
            App.RunUntil(() => Widget("primaryRecommend/list/poster3") != null && Text(Widget("primaryRecommend/list/poster3"), "nameText") == "River Town", 20);
            DateTime settled = DateTime.Now.AddSeconds(1);
            App.RunUntil(() => DateTime.Now > settled);
            // The recommend page is registered with the refresh service while it is shown.
            var page = (DynamicPage)PageCtrlManager.GetInstance().GetPage(PageType.Recommend);
            PageRefreshService refresh = VRServiceManager.GetPageRefreshService();
            Assert.True(refresh.HasCurPage(page));
            // Registered again with a one-second interval: the service's next check finds it due.
            refresh.ExitPage(page);
            refresh.RegisterPageRefresh(page, 1000);
            Text title = Widget("primaryRecommend/list/poster3/nameText").GetComponent<Text>();
            // Cleared so the wait below can only pass once the reload fills the title again.
            title.text = string.Empty;
            try
            {
                // The reload is due after one second, but the wait allows 15 for the request.
                App.RunUntil(() => title.text == "River Town", 15);
            }
            finally
            {
                // Registered again without an interval, as the page was before this test changed
                // it.
                refresh.ExitPage(page);
                refresh.RegisterPageRefresh(page);
            }
        }

        [Fact]
        public void QuitHandsThePhoneItsSideAndEnter3DViewBringsThe3DSceneBackWithGazeAlive()
        {
            GameObject entry = App.Start().gameObject;
            App.RunUntil(() => ScriptManager.GetInstance().CameraController.CheckInputCancel() && Widget("BottomNavBar") != null && Widget("BottomNavBar").activeInHierarchy, 20);
            SceneManager scenes = ScriptManager.GetInstance().SceneMgr;
            GameObject bar = Widget("BottomNavBar");
            var bridge = new List<string>();
            // Only the lines logged for the Android bridge are kept, so the asserts below can look
            // for the calls made to it.
            Application.LogCallback onLog = (text, stack, type) => { if (text.StartsWith("[AndroidJava]")) bridge.Add(text); };
            Application.logMessageReceived += onLog;
            string closed = null;
            MessageService.MessageReceiver onClosed = p => closed = "closed";
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnCloseSettingPanel, onClosed);
            // Posts the phone's enter-3D message, waits for the 3D scene, and checks that the
            // bar's parent is shown again.
            void Enter3D(string bizId, string bizParam)
            {
                App.PostNativeMessage("NativeMessageManager_Enter3DView", JsonUtility.ToJson(new NativeMessageManager.FromNativeParam { BizId = bizId, BizParam = bizParam }));
                App.RunUntil(() => scenes.CurrentSceneType == SceneType.ThreeDScene);
                Assert.True(bar.transform.parent.gameObject.activeSelf);
            }
            try
            {
                // The bar's quit, by gaze: the 3D widgets hide and the phone's own 2D side takes over.
                App.GazeClick(Widget("BottomNavBar/bar/quit"));
                Assert.Equal(SceneType.TwoDScene, scenes.CurrentSceneType);
                Assert.False(bar.activeInHierarchy);
                // The quit hands over through the bridge's finishUnity call with a false first
                // argument.
                Assert.Contains(bridge, l => l.Contains("finishUnity(False"));
                Enter3D("NativeClosedMessage", "{}");

                // The setting panel goes to the phone by name; closing it names the key to send.
                entry.SendMessage("OpenSettingPanel");
                Assert.Equal(SceneType.TwoDScene, scenes.CurrentSceneType);
                Assert.Contains(bridge, l => l.Contains("openNativePanel(\"com.sylevo.vr.ui.features.devices.activity.DevicesSelectionActivity\""));
                // The panel param names the key the phone sends back on close; its receiver sets
                // closed.
                Enter3D("NativeClosedMessage", JsonUtility.ToJson(new ValleTra.NativePanel.NativePanelCtrl.NativePanelParam { msgKeyToUnityWhenNativePanelClosed = MessageServiceKeys.OnCloseSettingPanel }));
                Assert.Equal("closed", closed);

                // Gaze input works again: the quit leaves once more, and the back key, with no
                // scene before, leaves as the quit does.
                App.GazeClick(Widget("BottomNavBar/bar/quit"));
                Assert.Equal(SceneType.TwoDScene, scenes.CurrentSceneType);
                Enter3D("NativeClosedMessage", "{}");
                // Pressed and released in separate frames, so the key reads as down in one frame
                // and up in the next.
                Input.SetKey(KeyCode.Escape, true);
                Host.RunFrame();
                Input.SetKey(KeyCode.Escape, false);
                Host.RunFrame();
                // The back key, with no scene before, leaves for the 2D side as the quit does.
                Assert.Equal(SceneType.TwoDScene, scenes.CurrentSceneType);

                // A play request from the phone returns to the 3D scene and opens the video.
                Enter3D("SelectFilm", "{\"VrPage\":1,\"ChnId\":1,\"AlbumQpId\":10001,\"Order\":1,\"Title\":\"Harbor Lights\"}");
                App.RunUntil(() => ViewManager.GetInstance().CurrentView == ViewType.PlayFilm);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnCloseSettingPanel, onClosed);
                Gvr.Internal.BaseVRDevice.GetDevice().HeadRotation = Quaternion.identity;
                // The 3D scene is restored only when a failed step left the test elsewhere.
                if (scenes.CurrentSceneType != SceneType.ThreeDScene)
                {
                    scenes.SwithchToScene(SceneType.ThreeDScene, SceneEntryPoint.ThreeD, null);
                }
                ViewManager.GetInstance().BackToHome();
                Host.RunFrames(2);
            }
        }
    }
}
