/*
 * Exercises the live-show features against the running app. These cover joining the chat room and
 * showing its lines, the gift panel's lists, backpack, grid paging and refused purchases, the
 * voice barrage panels, and APNG playback. Native-side events are injected with
 * App.PostNativeMessage as a key and a string payload, and App.RunUntil runs frames until the
 * expected state appears. InLiveShow opens a live-show video page from a content card, runs a test
 * body inside it and returns home in a finally block. Tests that touch gift cells clear
 * GiftCellViewHolder's static selected and hovered holders before finishing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ValleTra.Lanlario;
using ValleTra.ThreeD;
using ValleTra.ThreeD.Widgets;
using VRStandardAssets.Menu;
using Wellalia;
using Xunit;
using static ValleTra.LiveChatService;

namespace ValleTra.Tests
{
    public class LiveShowTests
    {
        /// <summary>
        /// The Resources path of the gift panel prefab: bundle name, a slash, then prefab name.
        /// </summary>
        private static readonly string GiftBag = LanlaRioConfig.AssetBundlebName + "/" + LanlaRioConfig.GiftPrefabName;

        [Fact]
        public void EnteringALiveShowJoinsItsRoomAndItsChatAppearsOnTheChatScreen()
        {
            App.Start();
            LiveChatService chat = VRServiceManager.GetLiveChatService();
            InLiveShow(() =>
            {
                // A failed join is asked again once, not on every failure the phone side reports.
                int joins = 0;
                // Join attempts are counted from log lines containing ".connectRoom(". The handler
                // is removed before the assertion so no later log adds to the count.
                Application.LogCallback onLog = (text, stack, type) => { if (text.Contains(".connectRoom(")) joins++; };
                Application.logMessageReceived += onLog;
                App.PostNativeMessage(AndroidLiveChatService.MessageKeyConnectStatus, ((int)LiveChatConnectStatusType.ConnectFailure).ToString());
                App.PostNativeMessage(AndroidLiveChatService.MessageKeyConnectStatus, ((int)LiveChatConnectStatusType.ConnectFailure).ToString());
                App.RunUntil(() => chat.mConnectStatus == LiveChatConnectStatusType.ConnectFailure);
                // Three extra frames give a second, unwanted retry time to show up in the count.
                Host.RunFrames(3);
                Application.logMessageReceived -= onLog;
                Assert.Equal(1, joins);
                App.PostNativeMessage(AndroidLiveChatService.MessageKeyConnectStatus, ((int)LiveChatConnectStatusType.Disconnected).ToString());
                App.RunUntil(() => chat.mConnectStatus == LiveChatConnectStatusType.Disconnected);
                App.PostNativeMessage(AndroidLiveChatService.MessageKeyConnectStatus, ((int)LiveChatConnectStatusType.Connected).ToString());
                App.RunUntil(() => chat.mConnectStatus == LiveChatConnectStatusType.Connected);
                var screen = VideoPlayWidgetCtrl.CurrentPage.GetComponentInChildren<UFOVideoView>();
                // The three prompt lines scroll upward, so the newest message is always read from
                // lines[2].
                Text[] lines = { screen.UfoPromptBgUpText1.GetComponent<Text>(), screen.UfoPromptBgUpText2.GetComponent<Text>(), screen.UfoPromptBgUpText3.GetComponent<Text>() };

                // A received payload is a numeric code, a '|', then JSON whose "r" field is
                // compared against the show's room.
                App.PostNativeMessage(AndroidLiveChatService.MessageKeyReceived,
                    "300001|{\"id\":1,\"r\":7101,\"ts\":5,\"u\":7,\"ct\":{\"op_userInfo\":{\"nick_name\":\"Ann\"},\"op_info\":{\"msg\":\"hi\"}}}");
                App.RunUntil(() => lines[2].text == "Ann: hi");
                // A newcomer is welcomed, and a message of another room is not shown.
                App.PostNativeMessage(AndroidLiveChatService.MessageKeyReceived,
                    "200001|{\"id\":3,\"r\":7101,\"ts\":7,\"u\":9,\"ct\":{\"op_userInfo\":{\"nick_name\":\"Bob\"},\"op_info\":{}}}");
                App.PostNativeMessage(AndroidLiveChatService.MessageKeyReceived, "51|{\"id\":2,\"r\":9999,\"st\":0,\"ts\":6,\"u\":8,\"ct\":\"elsewhere\"}");
                App.PostNativeMessage(AndroidLiveChatService.MessageKeyReceived, "51|{\"id\":2,\"r\":7101,\"st\":0,\"ts\":6,\"u\":8,\"ct\":\"plain\"}");
                App.RunUntil(() => lines[2].text == ": plain");
                // The other-room message never reaches the screen; the three in-room messages fill
                // the lines oldest first. The plain message has no sender name, which leaves ":
                // plain".
                Assert.Equal(new[] { "Ann: hi", "欢迎Bob进入直播间", ": plain" }, lines.Select(line => line.text));
            });
            // Leaving the show leaves its room.
            Assert.Equal(LiveChatConnectStatusType.Disconnected, chat.mConnectStatus);
        }

        [Fact]
        public void GiftListAndBackpackFillFromTheContentApi()
        {
            App.Start();
            // The GiftGiving model is fetched with PageType.None and used without a page.
            var model = (GiftGivingWidgetModel)WidgetModelMgr.GetWidgetModel(WidgetType.GiftGiving, PageType.None);
            var view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(GiftBag)).GetComponent<GiftGivingWidgetView>();
            try
            {
                model.RequestWidgetData(null, WidgetType.GiftGiving, new GiftGivingWidgetModel.ReqParam { giftType = GiftGivingWidgetModel.GiftType.Knapsack });
                // The backpack request is asynchronous, so the test waits for item 801 before
                // checking item 821's count.
                App.RunUntil(() => model.GetPackageItemCount(801) > 0);
                Assert.Equal(1, model.GetPackageItemCount(821));

                var gifts = model.GetGiftList(9001, GiftGivingWidgetModel.GiftType.Routine);
                Assert.Equal(new[] { "Rose", "Cake", "Rocket" }, gifts.Select(g => g.GetName()));
                view.CellGridAdapter.RefreshGiftCells(gifts.Cast<GiftGivingWidgetModel.IGiftData>().ToList());
                // The first cell is selected a few frames after the refresh, not during it.
                App.RunUntil(() => view.CellGridAdapter.CurrentSelectedCellModel != null);
                Assert.Equal(3, view.CellGridAdapter.Data.Count);
                Assert.Equal("Rose", view.CellGridAdapter.CurrentSelectedCellModel.GetName());
            }
            finally
            {
                UnityEngine.Object.Destroy(view.gameObject);
                // The static holders would otherwise keep pointing at cells of the destroyed view.
                GiftCellViewHolder.SSelectedCellViewHolder = null;
                GiftCellViewHolder.SOverCellViewHolder = null;
            }
        }

        [Fact]
        public void GiftGridPagesDownUntilItsLastRowShows()
        {
            App.Start();
            var model = (GiftGivingWidgetModel)WidgetModelMgr.GetWidgetModel(WidgetType.GiftGiving, PageType.None);
            var view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(GiftBag)).GetComponent<GiftGivingWidgetView>();
            try
            {
                // 9 gifts in rows of 4: two rows show, so one step down is needed for the ninth.
                var routine = model.GetGiftList(9001, GiftGivingWidgetModel.GiftType.Routine);
                // Three copies of the three routine gifts give the nine cells the comment above
                // counts: rows of 4, 4 and 1.
                var gifts = Enumerable.Repeat(routine, 3).SelectMany(g => g).Cast<GiftGivingWidgetModel.IGiftData>().ToList();
                view.CellGridAdapter.RefreshGiftCells(gifts);
                App.RunUntil(() => view.CellGridAdapter.Data.Count == 9);
                Assert.False(view.CellGridAdapter.IsBottom);
                view.CellGridAdapter.ScrollToNextLine();
                Assert.True(view.CellGridAdapter.IsBottom);
                Assert.False(view.CellGridAdapter.IsTop);
            }
            finally
            {
                UnityEngine.Object.Destroy(view.gameObject);
                GiftCellViewHolder.SSelectedCellViewHolder = null;
                GiftCellViewHolder.SOverCellViewHolder = null;
            }
        }

        [Fact]
        public void VoicePanelRecordsAndShowsTheTextToSend()
        {
            App.Start();
            var widget = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("VoiceBarrage/VoiceBarrageAsset")).transform;
            var model = new VoiceBarrageModel();
            model.SetData(9, 9002, 8801);
            var input = new VoiceInputPanel();
            var send = new BarrageSendPanel();
            try
            {
                input.Create(widget, "VoiceInputPanel", null, model);
                string heard = null;
                int heardTimes = 0;
                // heardTimes counts how often a final text is delivered to the listener.
                input.VoiceInputListener += text => { heard = text; heardTimes++; };
                input.ShowPanel(null);
                // Showing the panel puts up the listening prompt before any speech result arrives.
                Assert.Equal("倾听中", widget.Find("VoiceInputPanel/layout/beautyliveVoiceTextBg/Text").GetComponent<Text>().text);
                App.PostNativeMessage(ASRService.MessageKeyResult, "hello everyone and you");
                App.RunUntil(() => heard != null);
                // The 22-character result is cut to its first 20 characters. The panel shows them
                // as two lines of 10, and the listener gets the same 20 characters.
                Assert.Equal("hello ever\nyone and y", widget.Find("VoiceInputPanel/layout/beautyliveVoiceTextBg/Text").GetComponent<Text>().text);
                Assert.Equal("hello everyone and y", heard);
                // A final text of 20 characters or more ends the round once.
                Assert.Equal(1, heardTimes);

                send.Create(widget, "BarrageSendPanel", null, model);
                // The send panel receives the recognised text as the first tuple item and shows it
                // unchanged.
                send.ShowPanel(new WellaliaTuple<string, float>(heard, 30f));
                Assert.Equal(heard, widget.Find("BarrageSendPanel/layout/Text").GetComponent<Text>().text);
            }
            finally
            {
                // The panels are destroyed before the widget hierarchy that holds their objects.
                input.Destroy();
                send.Destroy();
                UnityEngine.Object.Destroy(widget.gameObject);
            }
        }

        [Fact]
        public void ApngLoadsFromAFileUrlAndPlaysItsFramesWithTheirDelays()
        {
            App.Start();
            // A unique temp name keeps concurrent or repeated runs from sharing the file.
            string path = Path.Combine(Path.GetTempPath(), "two-frames-" + Guid.NewGuid() + ".png");
            File.WriteAllBytes(path, TwoFrameApng());
            var go = new GameObject("apng");
            var image = go.AddComponent<RawImage>();
            go.AddComponent<APNGLoader>().apngUrl = "file://" + path;
            try
            {
                // The loader adds the APNGPlayer once the file has been read and decoded.
                App.RunUntil(() => go.GetComponent<APNGPlayer>() != null);
                var player = go.GetComponent<APNGPlayer>();
                float started = Time.realtimeSinceStartup, completed = -1f;
                player.OnComplete = p => completed = Time.realtimeSinceStartup;
                Assert.NotNull(image.texture);
                // The first frame is already on the RawImage, and its width matches the 2-pixel
                // frames written below.
                Assert.Equal(2, image.texture.width);
                App.RunUntil(() => completed >= 0f);
                // Frame delays 1/10 s and 2/10 s; the first may have begun before the clock was read.
                Assert.InRange(completed - started, 0.18f, 1.5f);
            }
            finally
            {
                UnityEngine.Object.Destroy(go);
                // The temp file is removed whether or not playback finished.
                File.Delete(path);
            }
        }

        [Fact]
        public void NotSignedInABoughtAndABackpackGiftAreRefused()
        {
            App.Start();
            // The refusal below depends on no user being signed in.
            Assert.False(VRServiceManager.GetLoginService().IsLogin());
            var gifts = (GiftGivingWidgetModel)WidgetModelMgr.GetWidgetModel(WidgetType.GiftGiving, PageType.None);
            object bought = null, given = null;
            gifts.BuyAndGiveGift(7, "803", 1, 9001, false, ret => bought = ret);
            gifts.GivePackageGift(7, "801", 1, 9001, false, ret => given = ret);
            // Both calls answer through callbacks, so the test waits until both results have
            // arrived.
            App.RunUntil(() => bought != null && given != null);
            Assert.NotEqual(0, ((GiftGivingWidgetModel.RetParam)bought).retCode);
            Assert.NotEqual(0, ((GiftGivingWidgetModel.RetParam)given).retCode);
        }

        private static byte[] TwoFrameApng()
        {
            var bytes = new MemoryStream();
            // The file opens with the fixed eight-byte PNG signature.
            bytes.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            // Each chunk is written as a 4-byte big-endian data length, the 4-letter type, the
            // data, then four trailing bytes.
            void Chunk(string type, params byte[][] parts)
            {
                byte[] data = parts.SelectMany(p => p).ToArray();
                bytes.Write(BigEndian(data.Length));
                bytes.Write(System.Text.Encoding.ASCII.GetBytes(type));
                bytes.Write(data);
                bytes.Write(new byte[4]);
            }
            // The fcTL payload holds the sequence number, 2×2 frame size, zero x and y offsets,
            // the delay as numerator over a denominator of 10, and zero dispose and blend bytes.
            // Delays 1 and 2 give 0.1 s and 0.2 s.
            byte[] fcTL(int seq, short delayNum) => BigEndian(seq).Concat(BigEndian(2)).Concat(BigEndian(2)).Concat(new byte[8])
                .Concat(new byte[] { (byte)(delayNum >> 8), (byte)delayNum, 0, 10, 0, 0 }).ToArray();
            var pixels = new MemoryStream();
            using (var zlib = new System.IO.Compression.ZLibStream(pixels, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                // 18 zero bytes are two scanlines of nine bytes for the 2×2 image.
                zlib.Write(new byte[2 * 9]);
            }
            Chunk("IHDR", BigEndian(2), BigEndian(2), new byte[] { 8, 6, 0, 0, 0 });
            // acTL declares two frames played once, so OnComplete is expected after a single pass.
            Chunk("acTL", BigEndian(2), BigEndian(1));
            Chunk("fcTL", fcTL(0, 1));
            Chunk("IDAT", pixels.ToArray());
            Chunk("fcTL", fcTL(1, 2));
            // Sequence numbers run 0, 1, 2 across the two fcTL chunks and this fdAT, whose data is
            // the same compressed pixels prefixed by its number.
            Chunk("fdAT", BigEndian(2), pixels.ToArray());
            Chunk("IEND");
            return bytes.ToArray();
        }

        private static byte[] BigEndian(int value)
        {
            // The most significant byte comes first; the byte casts keep only the low 8 bits, so 2
            // gives 0, 0, 0, 2.
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static void InLiveShow(Action body)
        {
            App.Start();
            // Waits for the camera rig to be ready before any view switch.
            App.RunUntil(() => ScriptManager.GetInstance().CameraController != null && ScriptManager.GetInstance().CameraController.CheckInputCancel());
            var album = new UiAlbumAbstract();
            // The album is filled in place from the first entry of the "card-show" card.
            VRServiceManager.GetTVApiService().GetCardContentLanlario("card-show", 0, ref album);
            var src = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD, StatisticDict.VideoSourceL2.home_channel_list, "home_channel_list", "test", "test");
            ViewManager.GetInstance().SwithchToView(ViewType.PlayFilm, PageType.VideoPage, WidgetType.None, new VideoPlayData.VideoInfoData(album, VideoPlayData.VideoSourceType.Default, src));
            // The show is open only once the video widget's current page is a SubLanlarioPage.
            App.RunUntil(() => VideoPlayWidgetCtrl.CurrentPage is SubLanlarioPage);
            try
            {
                body();
            }
            finally
            {
                // Returning home leaves the show, which also leaves its chat room; two frames let
                // that settle before the next test.
                ViewManager.GetInstance().BackToHome();
                Host.RunFrames(2);
            }
        }

        [Fact]
        public void ABarrageSpokenOnTheLiveShowIsPublishedOnceTheChatIsSignedInAndRefusedSignedOut()
        {
            InLiveShow(() =>
            {
                App.GazeClick(VideoPlayWidgetCtrl.CurrentPage.GetComponentInChildren<UFOVideoView>().BarrageVoiceBtn);
                VoiceInputPanelView input = null;
                App.RunUntil(() => (input = UnityEngine.Object.FindObjectOfType<VoiceInputPanelView>()) != null && input.gameObject.activeInHierarchy);
                App.PostNativeMessage(ASRService.MessageKeyResult, "hello");
                Transform send = input.transform.parent.Find("BarrageSendPanel");
                App.RunUntil(() => send.gameObject.activeSelf && send.Find("layout/Text").GetComponent<Text>().text == "hello");
                App.GazeClick(send.Find("layout/sendBtn").gameObject);
                // After five frames the send panel is still up, because nothing is published while
                // the chat is not signed in.
                Host.RunFrames(5);
                Assert.True(send.gameObject.activeSelf);
                // Once the chat reports a signed-in connection, the pending publish goes ahead.
                // With no user signed in it fails, showing the failure tip. The panel stays open
                // with its send button enabled.
                App.PostNativeMessage(AndroidLiveChatService.MessageKeyConnectStatus, ((int)LiveChatConnectStatusType.UserLoginConnected).ToString());
                App.RunUntil(() => send.Find("layout/tips").GetComponent<Text>().text == "发送失败");
                Assert.True(send.gameObject.activeSelf);
                Assert.True(send.Find("layout/sendBtn").GetComponent<MenuButton>().Enabled);
            });
        }

        [Fact]
        public void TheGiftPanelOpensFromTheLiveShowsMiddleButtonWithTheDatasGiftsTasksAndProductsAndABuyIsRefused()
        {
            InLiveShow(() =>
            {
                LanlarioMiddleButtonView middle = null;
                App.RunUntil(() => (middle = VideoPlayWidgetCtrl.CurrentPage.GetComponentInChildren<LanlarioMiddleButtonView>()) != null);
                App.GazeClick(middle.GiftButton.gameObject);
                GiftGivingWidgetView panel = null;
                App.RunUntil(() => (panel = UnityEngine.Object.FindObjectOfType<GiftGivingWidgetView>()) != null && panel.CellGridAdapter.CurrentSelectedCellModel != null);
                Assert.Equal(new[] { "Rose", "Cake", "Rocket" }, Enumerable.Range(0, panel.CellGridAdapter.Data.Count).Select(i => panel.CellGridAdapter.Data[i].GetName()));
                // A looked-at gift shows its name and price.
                App.Look(panel.transform.Find("giftPanel/bg/CellGrid/Viewport/Content/CellGroup0").GetChild(1).gameObject);
                Transform desc = panel.transform.Find("giftPanel/bg/itemDesc");
                App.RunUntil(() => desc.gameObject.activeSelf && desc.Find("NameText").GetComponent<Text>().text == "Cake");
                Assert.Equal("10", desc.Find("NumberText").GetComponent<Text>().text);
                List<TaskItem> tasks = panel.GetComponentInChildren<TaskSlidePage>(true).Items;
                // Task texts arrive later than the gifts, so the test waits for the first one
                // before reading the active tasks.
                App.RunUntil(() => !string.IsNullOrEmpty(tasks[0].transform.Find("beautyliveText").GetComponent<Text>().text));
                Assert.Equal(new[] { "Watch a show for 5 minutes", "Send a barrage" }, tasks.Where(t => t.gameObject.activeSelf).Select(t => t.transform.Find("beautyliveText").GetComponent<Text>().text));
                List<ChangeItem> products = panel.GetComponentInChildren<ChangeSlidePage>(true).Items;
                Assert.Equal(new[] { "Rose", "Rocket" }, products.Take(2).Select(p => p.transform.Find("beautyliveText6").GetComponent<Text>().text));
                // Signed out, no task is done and there are no credits to exchange with, and a gift is refused.
                var sprites = panel.GetComponent<GiftBagSpriteTable>();
                Assert.Equal(new[] { sprites.TaskCanntGet, sprites.TaskCanntGet }, tasks.Take(2).Select(t => t.transform.Find("beautyliveChangeBtn").GetComponent<Image>().sprite));
                Assert.Equal(new[] { sprites.ProductChangeDisable, sprites.ProductChangeDisable, sprites.ProductLockBtn }, products.Select(p => p.transform.Find("beautyliveexChangeBtn").GetComponent<Image>().sprite));
                // With their colliders off, the exchange buttons cannot be gazed at or clicked.
                Assert.All(products, p => Assert.False(p.transform.Find("beautyliveexChangeBtn").GetComponent<BoxCollider>().enabled));
                Assert.False(panel.RechargePanel.activeSelf);
                App.GazeClick(panel.GiveBtn.gameObject);
                // Giving with no credit opens the recharge panel instead of sending.
                App.RunUntil(() => panel.RechargePanel.activeSelf);
                // The backpack lists each item once, however often its tab is chosen.
                panel.KnapsackTab.isOn = true;
                App.RunUntil(() => panel.CellGridAdapter.Data.Count == 2);
                panel.KnapsackTab.isOn = false;
                panel.RoutineTab.isOn = true;
                App.RunUntil(() => panel.CellGridAdapter.Data.Count == 3);
                panel.KnapsackTab.isOn = true;
                // Choosing the backpack tab again must still give two items, not the earlier two
                // added to again.
                App.RunUntil(() => panel.CellGridAdapter.Data.Count != 3);
                Assert.Equal(new[] { "Rose", "Star" }, Enumerable.Range(0, panel.CellGridAdapter.Data.Count).Select(i => panel.CellGridAdapter.Data[i].GetName()));
                // The cell looked at before shows its new item when looked at again.
                App.Look(panel.transform.Find("giftPanel/bg/CellGrid/Viewport/Content/CellGroup0").GetChild(1).gameObject);
                // The cell keeps its hover target across the data change and describes the
                // backpack item now in it.
                App.RunUntil(() => desc.gameObject.activeSelf && desc.Find("NameText").GetComponent<Text>().text == "Star");
                // The panel's cells were built by the app, so the static holders are cleared here,
                // inside the show, before it closes.
                GiftCellViewHolder.SSelectedCellViewHolder = null;
                GiftCellViewHolder.SOverCellViewHolder = null;
            });
        }

        [Fact]
        public void SignedOutTheBarrageSwitchOpensSignInOverTheScreensMaskAndItsCloseButtonClosesIt()
        {
            LoginController login = LoginController.GetInstance();
            InLiveShow(() =>
            {
                var screen = VideoPlayWidgetCtrl.CurrentPage.GetComponentInChildren<UFOVideoView>();
                // The barrage panel's state is recorded so that the switch, when signed out, can
                // be shown to leave it as it was.
                bool panelShown = screen.BarragePanel.activeSelf;
                App.GazeClick(screen.BarrageSwitch);
                App.RunUntil(() => login.PageVisStatus == PageVisibleStatus.Visible && screen.LoginMask.gameObject.activeSelf);
                Assert.Equal(panelShown, screen.BarragePanel.activeSelf);
                var viewer = ScriptManager.GetInstance().UIWidgetLayer.GetComponentInChildren<LoginWidgetViewer>();
                App.GazeClick(viewer.LoginBtn.gameObject);
                // Pressing sign-in with no account reports the not-signed-in error tip rather than
                // opening anything.
                Assert.Equal("未登录", viewer.ErrorTips.text);
                App.GazeClick(viewer.CloseBtn.gameObject);
                Assert.False(viewer.gameObject.activeSelf);
                // Closing the viewer hides the sign-in page and removes the mask from the screen.
                App.RunUntil(() => login.PageVisStatus == PageVisibleStatus.Invisible && !screen.LoginMask.gameObject.activeSelf);
            });
        }
    }
}
