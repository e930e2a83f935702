using System;
using System.Collections.Generic;
using UnityEngine;
using ValleTra.Lanlario;
using ValleTra.UFO;
using static ValleTra.LiveChatService;

namespace ValleTra
{
    /// <summary>
    /// The live-show play page. Entering it joins the show's chat room, whose chat and "user
    /// entered" messages queue up for the barrage; leaving it leaves the room.
    /// </summary>
    public class SubLanlarioPage : SubVideoPage, LanlarioBarrageMsg, LanlarioComeBarrageMsg
    {
        private readonly Queue<BarrageMsg> mBarrageMsgs = new Queue<BarrageMsg>();
        private readonly Queue<BarrageMsg> mComeMsgs = new Queue<BarrageMsg>();
        private UFOVideoDataController mDataController;

        public UFOVideoDataController DataController { get { return mDataController; } }

        public override void Play(VideoPlayData playData, GameObject[] pageObjs, Action onCompleted, Action onExit)
        {
            mDataController = new UFOVideoDataController(playData.VideoParam.albumAbstract.roomId);
            mDataController.ConnectRoom(OnMsgReceived);
            base.Play(playData, pageObjs, onCompleted, onExit);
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

        protected override void OnDestroy()
        {
            base.OnDestroy();
            mDataController.DisConnectRoom();
        }
    }
}
