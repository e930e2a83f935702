using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using VRThreadPool;
using Wellalia;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// Shows the recognised text, turned to the widget's yaw; sending posts it as a barrage to the
    /// show's live room, and on success the voice barrage closes.
    /// </summary>
    public class BarrageSendPanel : VoiceBarragePanelBase
    {
        private Text mText;
        private Text mTips;
        private MenuButton mSendBtn;
        private VoiceDataController mVoiceDataController = new VoiceDataController();
        private string mBarrageText = string.Empty;

        protected override void OnCreate(object param)
        {
            mText = _PanelGo.transform.Find("layout/Text").GetComponent<Text>();
            mTips = _PanelGo.transform.Find("layout/tips").GetComponent<Text>();
            mSendBtn = _PanelGo.transform.Find("layout/sendBtn").GetComponent<MenuButton>();
            mSendBtn.SetOnSelected(null, obj => Send());
        }

        protected override void OnShow(object param)
        {
            // The show parameter must be a WellaliaTuple of the recognised text and a yaw in
            // degrees; any other type fails this cast.
            WellaliaTuple<string, float> textAndYaw = (WellaliaTuple<string, float>)param;
            mBarrageText = textAndYaw.Item1;
            mText.text = mBarrageText;
            mTips.text = string.Empty;
            // Sending is possible only when the recognised text IsValid.
            mSendBtn.Enabled = mBarrageText.IsValid();
            _PanelGo.transform.rotation = Quaternion.Euler(0f, textAndYaw.Item2, 0f);
        }

        private void Send()
        {
            // Disabled while the request is in flight so a second select cannot post the text
            // twice; only a failed reply enables it again.
            mSendBtn.Enabled = false;
            mVoiceDataController.SendMessageToServer(_Model.RoomId, mBarrageText, OnSent);
        }

        private void OnSent(ClientHandle handle, TaskStatus status, object result)
        {
            // The panel may be gone before the server replies.
            if (_PanelGo == null)
            {
                return;
            }
            // Success needs both a successful task and an int result of 0; anything else keeps the
            // panel open so the user can retry.
            if (status.Success && result is int && (int)result == 0)
            {
                HidePanel();
                WidgetCtrlManager.GetInstance().HideWidget(WidgetType.VoiceBarrage);
                WidgetCtrlManager.GetInstance().SendMessageToWidget(WidgetType.VideoPlay, new WidgetMessageData(
                    WidgetType.VoiceBarrage, WidgetMessageKey.CloseVoiceBarrage, null));
            }
            else
            {
                mTips.text = "发送失败";
                mSendBtn.Enabled = true;
            }
        }
    }
}
