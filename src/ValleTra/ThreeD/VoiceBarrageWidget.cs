/*
 * Runs the voice barrage flow: a voice input panel records speech, and the finished text opens a
 * send panel that receives the current yaw. OnCreate builds the model and the input panel and
 * records how far the widget starts from the camera. OnShow reads album data and a yaw from the
 * navigation parameter, passes the ids to the model, and swings the widget to that yaw at the
 * recorded distance. Video progress messages keep the model's position current, and a stop message
 * hides both panels.
 */
using Wellalia;
using ValleTra.ThreeD.Widgets;
using UnityEngine;

namespace ValleTra.ThreeD
{
    public class VoiceBarrageWidget : BaseWidgetCtrl
    {

        private VoiceBarrageModel _WidgetModel ;

        public override string AbName
        {
            get
            {return "VoiceBarrage";
            }
        }

        public override string AssetName
        {
            get
            { return "VoiceBarrageAsset";
            }
        }

        public override void OnCreate(Navigator nav)
        {
            // The model survives OnDestroy, so a later OnCreate reuses it. It must exist before
            // the input panel is created, because Create receives it.
            if (_WidgetModel == null)
            {
                _WidgetModel = new VoiceBarrageModel();
            }
            CreateVoiceInputPanel();
            // The distance is measured only here, from the widget's position at creation, and
            // UpdateRotatinAndPos reuses it as a radius.
            _DisTance = Vector3.Magnitude(WidgetObj.transform.position - ScriptManager.GetInstance().CameraController.GetCameraPosition());
        }

        public override void OnRefreshData(object data, RequestInfo requestInfo)
        {
        }

        /// <summary>
        /// Panels are destroyed and nulled so that a later OnCreate and ShowBarrageSendPanel build
        /// fresh ones.
        /// </summary>
        public override void OnDestroy(Navigator nav)
        {
            if (mVoiceInputPanel != null)
            {
                mVoiceInputPanel.Destroy();
                mVoiceInputPanel = null;
            }
            if (mBarrageSendPanel != null)
            {
                mBarrageSendPanel.Destroy();
                mBarrageSendPanel = null;
            }
            HideBarrageGuide();
        }

        public override void OnFreeze(Navigator nav)
        {
        }

        public override void OnHide(Navigator nav)
        {
            if (WidgetObj != null)
            {
                WidgetObj.SetActive(false);
            }
            if (mVoiceInputPanel != null)
            {
                mVoiceInputPanel.HidePanel();
            }
            if (mBarrageSendPanel != null)
            {
                mBarrageSendPanel.HidePanel();
            }
            HideBarrageGuide();
            OnDereferenceTeture(nav);
        }
        
        /// <summary>
        /// Acts only when PlatformManager.CheckIfYK is true. In that case it deactivates the camera
        /// controller's barrage guide if the guide is showing.
        /// </summary>
        private void HideBarrageGuide()
        {
            if (PlatformManager.CheckIfYK())
            {
                var guide = ScriptManager.GetInstance().CameraController.GetBarrageGuide();
                if (guide != null && guide.activeSelf)
                {
                    guide.SetActive(false);
                }
            }
        }

        public override void OnDereferenceTeture(Navigator nav)
        {
        }

        public override void OnShow(Navigator nav)
        {
            if (WidgetObj != null)
            {
                WidgetObj.SetActive(true);
            }
            if (mVoiceInputPanel != null)
            {
                mVoiceInputPanel.ShowPanel(null);
            }
            // The send panel is hidden on every show, so the flow starts again at voice input.
            if (mBarrageSendPanel != null)
            {
                mBarrageSendPanel.HidePanel();
            }

            // nav.param must be an WellaliaTuple of album data and yaw in degrees. Any other type
            // throws an InvalidCastException here.
            WellaliaTuple<UiAlbumAbstract, float> param = (WellaliaTuple<UiAlbumAbstract, float>)nav.param;
            UiAlbumAbstract data = param.Item1;
            
            _WidgetModel.SetData((int)data.chnId, (int)data.qpId, (long)data.roomId);
            UpdateRotatinAndPos(param.Item2);
        }

        float _DisTance;
        float _RotationY;

        /// <summary>
        /// Places the widget on a circle around the world y axis with radius _DisTance, keeping its
        /// height and its x and z tilt. For example, with _DisTance 3 and rotateY 90, x becomes 3
        /// and z about 0; with rotateY 0, x is 0 and z is 3. The yaw is stored for the send panel.
        /// </summary>
        private void UpdateRotatinAndPos(float rotateY)
        {
            _RotationY = rotateY;
            Quaternion rotation =
                Quaternion.Euler(WidgetObj.transform.rotation.eulerAngles.x, rotateY,
                    WidgetObj.transform.rotation.eulerAngles.z);

            WidgetObj.transform.rotation = rotation;

            Vector3 sendWidgetPosition = WidgetObj.transform.position;

            sendWidgetPosition.x = _DisTance * Mathf.Sin(Mathf.Deg2Rad * rotateY);
            sendWidgetPosition.z = _DisTance * Mathf.Cos(Mathf.Deg2Rad * rotateY);
            WidgetObj.transform.position = sendWidgetPosition;
        }

        public override void OnUnFreeze(Navigator nav)
        {
        }

        public override void OnMessage(WidgetMessageData messageData)
        {
            if (messageData.messageKey == WidgetMessageKey.VideoInfo)
            {
                var param = (WellaliaTuple<VideoPlayWidgetCtrl.VideoInfoType, long>)messageData.param;
                if (param.Item1 == VideoPlayWidgetCtrl.VideoInfoType.Progress)
                {
                    long progress = param.Item2;
                    // Divides by 1000 with integer division before the cast, so a progress of
                    // 12345 becomes 12.
                    _WidgetModel.VideoPosition = (uint)(progress / 1000);
                }
                else if (param.Item1 == VideoPlayWidgetCtrl.VideoInfoType.Stop)
                {
                    if (mVoiceInputPanel != null)
                    {
                        mVoiceInputPanel.HidePanel();
                    }
                    if (mBarrageSendPanel != null)
                    {
                        mBarrageSendPanel.HidePanel();
                    }
                }
            }
        }

        #region 语音输入界面，显示匹配词界面

        private const string VoiceInput = "VoiceInputPanel";

        private VoiceInputPanel mVoiceInputPanel;

        private const string BarrageSend = "BarrageSendPanel";

        private BarrageSendPanel mBarrageSendPanel;

        private string _MatchingText = string.Empty;

        private void CreateVoiceInputPanel()
        {
            if (mVoiceInputPanel == null)
            {
                mVoiceInputPanel = new VoiceInputPanel();
                mVoiceInputPanel.Create(WidgetObj.transform, VoiceInput, null, _WidgetModel);
                mVoiceInputPanel.VoiceInputListener += OnVoiceInputDone;
            }
        }

        /// <summary>
        /// Called through VoiceInputListener when a round ends. The text may be empty, and the send
        /// panel is shown with whatever arrived.
        /// </summary>
        private void OnVoiceInputDone(string voiceText)
        {
            mVoiceInputPanel.HidePanel();
            _MatchingText = voiceText;
            ShowBarrageSendPanel();
        }

        private void ShowBarrageSendPanel()
        {
            // The yaw saved by UpdateRotatinAndPos travels with the text. The panel is created
            // only once, and on that first call the same tuple goes to Create and then to
            // ShowPanel.
            WellaliaTuple<string, float> param =new WellaliaTuple<string, float>( _MatchingText,_RotationY );
            if (mBarrageSendPanel == null)
            {
                mBarrageSendPanel = new BarrageSendPanel();
                mBarrageSendPanel.Create(WidgetObj.transform, BarrageSend, param, _WidgetModel);
            }
            mBarrageSendPanel.ShowPanel(param);
        }

        #endregion
        
    }
}
