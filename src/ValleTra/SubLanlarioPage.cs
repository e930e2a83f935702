using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ValleTra.Lanlario;
using ValleTra.ThreeD;
using ValleTra.UFO;
using VRStandardAssets.Utils;
using Wellalia;
using static ValleTra.LiveChatService;

namespace ValleTra
{
    /// <summary>
    /// The live-show play page. Entering it joins the show's chat room, whose chat and "user
    /// entered" messages queue up and are shown, one a frame, on the page's chat screen
    /// (UFOVideoView); leaving it leaves the room. The screen's voice button opens the voice
    /// barrage, its barrage switch opens the barrage panel (or, signed out, the sign-in panel over
    /// the screen's mask), and the page's middle button opens the gift panel.
    /// </summary>
    public class SubLanlarioPage : SubVideoPage, LanlarioBarrageMsg, LanlarioComeBarrageMsg
    {
        /// <summary>
        /// OnMsgReceived fills these and Update takes one from each per frame, so a burst is shown
        /// over several frames.
        /// </summary>
        private readonly Queue<BarrageMsg> mBarrageMsgs = new Queue<BarrageMsg>();
        private readonly Queue<BarrageMsg> mComeMsgs = new Queue<BarrageMsg>();
        private UFOVideoDataController mDataController;
        private UiAlbumAbstract mAlbum;
        private UFOVideoView mUFOView;
        private Text[] mChatLines;

        public UFOVideoDataController DataController { get { return mDataController; } }

        public override void Play(VideoPlayData playData, GameObject[] pageObjs, Action onCompleted, Action onExit)
        {
            mAlbum = playData.VideoParam.albumAbstract;
            // The room is joined first; messages that arrive before the view is found wait in the
            // queues.
            mDataController = new UFOVideoDataController(mAlbum.roomId);
            mDataController.ConnectRoom(OnMsgReceived);
            base.Play(playData, pageObjs, onCompleted, onExit);
        }

        protected override void AddPageControllers(GameObject[] pageObjs)
        {
            foreach (GameObject obj in pageObjs)
            {
                // Keeps the first UFOVideoView found, inactive children included, and skips null
                // entries.
                mUFOView = mUFOView ?? (obj != null ? obj.GetComponentInChildren<UFOVideoView>(true) : null);
            }
            if (mUFOView != null)
            {
                // Top to bottom, oldest to newest: UpText3 always holds the newest line.
                mChatLines = Array.ConvertAll(new[] { mUFOView.UfoPromptBgUpText1, mUFOView.UfoPromptBgUpText2, mUFOView.UfoPromptBgUpText3 }, line => line.GetComponent<Text>());
                mUFOView.BarrageVoiceBtn.GetComponent<VRInteractiveItem>().OnClick += ShowVoiceBarrage;
                mUFOView.BarrageSwitch.GetComponent<VRInteractiveItem>().OnClick += OnBarrageSwitchClick;
            }
            ScriptManager.GetInstance().ResMgr.LoadPrefab(LanlaRioConfig.AssetBundlebName, LanlaRioConfig.MiddleButtonPrefabName, objs =>
            {
                // The prefab loads later; Unity's overloaded == makes a destroyed page compare
                // equal to null, so a late callback does nothing.
                if (this == null)
                {
                    return;
                }
                // false keeps the prefab's local position, rotation and scale under the page.
                var middleButton = ((GameObject)Instantiate(objs[0], transform, false)).GetComponent<LanlarioMiddleButtonView>();
                middleButton.GiftButton.SetOnSelected(null, obj => PageCtrlManager.GetInstance().CurrentPageBaseCtrl.ShowWidget(WidgetType.GiftGiving, mAlbum));
            });
        }

        /// <summary>
        /// Returns null when no barrage is waiting.
        /// </summary>
        public BarrageMsg GetNextMsg()
        {
            return mBarrageMsgs.Count > 0 ? mBarrageMsgs.Dequeue() : null;
        }

        public BarrageMsg GetNextComeMsg()
        {
            return mComeMsgs.Count > 0 ? mComeMsgs.Dequeue() : null;
        }

        private void OnMsgReceived(LiveChatReceievedMessage msg)
        {
            // Every message is built first, but only enter and the two chat types are queued; the
            // rest are dropped.
            var barrage = new BarrageMsg { NickName = msg.op_userInfo.nickName, Content = msg.op_info.content };
            if (msg.msgType == LiveChatMessageType.MSG_ENTER)
            {
                mComeMsgs.Enqueue(barrage);
            }
            else if (msg.msgType == LiveChatMessageType.MSG_CHAT || msg.msgType == LiveChatMessageType.ChatMsg)
            {
                mBarrageMsgs.Enqueue(barrage);
            }
        }

        protected override void Update()
        {
            base.Update();
            if (mUFOView == null)
            {
                return;
            }
            // Both queues are read in the same frame, the enter line first, so one frame can add
            // two lines.
            BarrageMsg come = GetNextComeMsg();
            BarrageMsg chat = GetNextMsg();
            if (come != null)
            {
                ShowChatLine("欢迎" + come.NickName + "进入直播间");
            }
            if (chat != null)
            {
                ShowChatLine(chat.NickName + ": " + chat.Content);
            }
            // The mask follows the sign-in panel every frame; SetActive runs only on a change.
            bool signingIn = LoginController.GetInstance().PageVisStatus == PageVisibleStatus.Visible;
            if (mUFOView.LoginMask.gameObject.activeSelf != signingIn)
            {
                mUFOView.LoginMask.gameObject.SetActive(signingIn);
            }
        }

        /// <summary>
        /// The newest line goes at the bottom; the others move up one.
        /// </summary>
        private void ShowChatLine(string line)
        {
            // With three lines, the first takes the second's text, the second the third's, and the
            // oldest drops off.
            for (int i = 0; i + 1 < mChatLines.Length; i++)
            {
                mChatLines[i].text = mChatLines[i + 1].text;
            }
            mChatLines[mChatLines.Length - 1].text = line;
        }

        private void ShowVoiceBarrage()
        {
            float yaw = ScriptManager.GetInstance().CameraController.GetCameraRotation().eulerAngles.y;
            PageCtrlManager.GetInstance().CurrentPageBaseCtrl.ShowWidget(WidgetType.VoiceBarrage, new WellaliaTuple<UiAlbumAbstract, float>(mAlbum, yaw));
        }

        private void OnBarrageSwitchClick()
        {
            // Signed out, the switch opens the sign-in panel instead of toggling; Update then
            // shows the mask.
            if (!VRServiceManager.GetLoginService().IsLogin())
            {
                LoginController.GetInstance().Show(null);
                return;
            }
            mUFOView.BarragePanel.SetActive(!mUFOView.BarragePanel.activeSelf);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Leaves the room joined in Play.
            mDataController.DisConnectRoom();
        }
    }
}
