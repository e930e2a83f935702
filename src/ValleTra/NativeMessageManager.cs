/*
 * Receives string messages from the native layer and turns them into Unity-side actions, and also
 * opens native setting panels. Bluetooth handlers take "name|status" or "key|state" strings, split
 * them and raise the matching events for subscribers. Enter3DView switches to the 3D scene, then
 * parses a JSON payload whose BizId selects the 2D play handler or the native-panel-closed path.
 * OpenSettingPanel goes the other way: it fills a NativePanelParam for the current platform and
 * switches to the 2D scene. Start must run first, because it caches the script manager used by
 * NativePanelClosed and registers the receiver that feeds Enter3DView.
 */
using System;


using UnityEngine;


using ValleTra.ThreeD;

using ValleTra.TwoD;


namespace ValleTra
{
//这里面都是一些来自Native的message
    public class NativeMessageManager : MonoBehaviour
    {
        /// <summary>
        /// JSON shape parsed by JsonUtility in Enter3DView; the public fields BizId and BizParam
        /// are filled by name, and BizId is compared with the BizType names through ToString, so
        /// renaming an enum member changes the accepted payloads.
        /// </summary>
        public class FromNativeParam
        {
            public enum BizType
            {
                SelectFilm,
                Cinema,
                NativeClosedMessage
            }

            public string BizId = string.Empty;
            public string BizParam = string.Empty;
        }

        private UIManager mUiMgr;

        private ScriptManager mScriptMgr;

        private string mControllerDeviceName = string.Empty;

        //蓝牙状态
        public event Action<string, BTStatus> OnBluetoothStatusChanged;

        //苹果按键
        public event Action<string> OnBluetoothKeyIOS;

        //android按键
        public event Action<string, string> OnBluetoothKeyAndroid;

        //安卓已连接蓝牙设备名字
        public event Action<string> OnBluetoothConnectedDevice;
        
        //系统界面回调
        public event Action OpenSettingPanelEvent;

        /// <summary>
        /// Message-service key under which payloads reach OnNativeMessageEnter3DView.
        /// </summary>
        private string NativeMessageKey_Enter3DView = "NativeMessageManager_Enter3DView";

        /// <summary>
        /// Caches the script manager and UI manager, then registers the Enter3DView receiver;
        /// NativePanelClosed reads mScriptMgr, so it needs Start to have run.
        /// </summary>
        void Start()
        {
            DordatorLog.LogKeyInfo("NativeMessageManager is started");
            mScriptMgr = ScriptManager.GetInstance();
            mUiMgr = mScriptMgr.UiMgr;
            VRServiceManager.GetMessageService().RegisterMessageReceiver(NativeMessageKey_Enter3DView,OnNativeMessageEnter3DView);
        }

      
       

        /// <summary>
        /// call open setting panel
        /// </summary>
        public void OpenSettingPanel()
        {
            DordatorLog.LogKeyInfo("Test call: OpenSettingPanel");

            // On these platforms the method stops here: no message is sent and no scene switch
            // happens.
            if (PlatformManager.CheckIfCardboardSpecialAllInOneAndroid() || PlatformManager.CheckIfGearVR())
            {
                return;
            }

            DordatorLog.LogKeyInfo("deal the  OpenSettingPanel message");

            // Broadcasts OnOpenSettingPanel before the scene switch, so listeners hear about it
            // first.
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnOpenSettingPanel, null);
            
            

            NativePanel.NativePanelCtrl.NativePanelParam param = new NativePanel.NativePanelCtrl.NativePanelParam();

            // Defaults to NativePanel; only the Android plugin branch changes it, to Setting. In
            // the editor or on any unmatched platform the param keeps its default fields, yet the
            // scene switch below still runs.
            SceneEntryPoint entryPoint = SceneEntryPoint.NativePanel;
            //分辨前两种情况
            if (PlatformManager.CheckIfFullCardboardCategoryAndroid())
            {
                param.nativePanelName = "com.sylevo.vr.ui.features.devices.activity.DevicesSelectionActivity";
                param.msgKeyToUnityWhenNativePanelClosed = MessageServiceKeys.OnCloseSettingPanel;
                // Records the statistics name of the page that is current when the panel opens.
                param.srcPanelStatistic = PageCtrlManager.GetInstance().CurrentPageBaseCtrl.StatisticsPageName;
            }
            else if (PlatformManager.CheckIfCardboardiOS())
            {
                param.nativePanelName = "OpenSetting";
                param.msgKeyToUnityWhenNativePanelClosed = MessageServiceKeys.OnCloseSettingPanel;
                param.srcPanelStatistic = PageCtrlManager.GetInstance().CurrentPageBaseCtrl.StatisticsPageName;
            }
            else if (PlatformManager.CheckIfCardboardAndroidPlugin())
            {
                entryPoint = SceneEntryPoint.Setting;
                param.nativePanelName = "1";
                param.msgKeyToUnityWhenNativePanelClosed = MessageServiceKeys.OnCloseSettingPanel;
                param.srcPanelStatistic = PageCtrlManager.GetInstance().CurrentPageBaseCtrl.StatisticsPageName;
            }
            else if (PlatformManager.CheckIfEditor())
            {
            }
            // Wraps the native panel parameters and hands them to the 2D scene as its entry
            // parameter.
            PanelParam panelParam = new PanelParam(param);
            ScriptManager.GetInstance().SceneMgr.SwithchToScene(SceneType.TwoDScene, entryPoint, new SceneParam(panelParam));
        }





        private void CurrentControllerDeviceName(string deviceName)
        {
            mControllerDeviceName = deviceName;
        }

        //蓝牙配对状态发生了变化
        private void MessageBluetoothStatus(string value)
        {
            DordatorLog.LogError(value);
            // Null input or input without '|' is dropped. Example: "Pad|Connected" gives
            // deviceName "Pad" and status "Connected", which ParseBTStatus maps to
            // BTStatus.Connected; any segments after a second '|' are ignored.
            if (value == null || !value.Contains("|"))
            {
                return;
            }
            string deviceName = value.Split(new[] {'|'})[0];
            string statusString = value.Split(new[] {'|'})[1];

            if (OnBluetoothStatusChanged != null)
            {
                // A whitespace-only status is dropped, but a padded one such as " Connected" is
                // passed on untrimmed and parses to NONE.
                if (statusString.Trim() == string.Empty)
                {
                    return;
                }
                OnBluetoothStatusChanged(deviceName, ParseBTStatus(statusString));
            }
        }

        //苹果设备返回蓝牙按键
        private void MessageBluetoothKeysIOS(string key)
        {
            string keyString = key;

            if (OnBluetoothKeyIOS != null)
            {
                OnBluetoothKeyIOS(keyString);
            }
        }

        //Android设备返回蓝牙按键
        private void MessageBluetoothKeysAndroid(string value)
        {
            // Same "key|state" format as the status message; e.g. "A|down" raises
            // OnBluetoothKeyAndroid("A", "down") when there is a subscriber.
            if (value == null || !value.Contains("|"))
            {
                return;
            }
            string key = value.Split(new[] {'|'})[0];
            string statusString = value.Split(new[] {'|'})[1];

            if (OnBluetoothKeyAndroid != null)
            {
                OnBluetoothKeyAndroid(key, statusString);
            }
        }

        //android设备返回已连接设备名字
        private void MessageBluetoothConnectedDeviceAndroid(string value)
        {
            if (OnBluetoothConnectedDevice != null)
            {
                OnBluetoothConnectedDevice(value);
            }
        }

        /// <summary>
        /// Exact, case-sensitive matching: "connected" or any unlisted text returns NONE.
        /// </summary>
        private BTStatus ParseBTStatus(string status)
        {
            if (status.Equals("Unknown"))
                return BTStatus.Unknown;
            else if (status.Equals("Disconnected"))
                return BTStatus.Disconnected;
            else if (status.Equals("Connected"))
                return BTStatus.Connected;
            else
                return BTStatus.NONE;
        }

        /// <summary>
        /// NONE is the fallback for unrecognized status strings, separate from the Unknown the
        /// native side can report.
        /// </summary>
        public enum BTStatus
        {
            NONE,
            Unknown,
            Disconnected,
            Connected,
        }








        /// <summary>
        /// Forwards the raw message unchanged to the plugin video-play handler.
        /// </summary>
        public void PluginMessage(string message)
        {
            DordatorLog.LogKeyInfo("on receive the pluginmessage form native");
            ScriptManager.GetInstance().PluginVideoPlayMsgHandler.HandlePluginMessage(message);
        }

        /// <summary>
        /// Tears down all 3D views first, then quits the application.
        /// </summary>
        public void PluginMessage2ReleaseCinemaRes()
        {
            ThreeD.ViewManager.GetInstance().DestroyAllView();
			Util.AppQuit();
        }

        /// <summary>
        /// // 进入3D界面,可能叠加(未退出3D)进入
        /// </summary>
        /// <param name="viewData">
        /// 一个json串，包含2个字段
        /// BizId 业务Id  选片 / 影院
        /// BizParam json字符串 入口参数
        ///</param>;
        public void Enter3DView(string viewData)
        {
            // The scene switch comes before parsing, so invalid JSON or an unknown BizId still
            // leaves the app in the 3D scene.
            NotifyEnter3DView();
            
            DordatorLog.LogKeyInfo("Enter3DView from native" + viewData);
            FromNativeParam fromNativeParam = JsonUtility.FromJson<FromNativeParam>(viewData);
            if (fromNativeParam != null)
            {
                // Cinema and SelectFilm both send BizParam to the same 2D play handler; any other
                // BizId except NativeClosedMessage does nothing further.
                if (fromNativeParam.BizId == FromNativeParam.BizType.Cinema.ToString())
                {
                    TwoDVideoPlayMessageHandler.GetInstance().HandleTwoDPlayMessage(fromNativeParam.BizParam);
                }
                else if (fromNativeParam.BizId == FromNativeParam.BizType.SelectFilm.ToString())
                {
                    TwoDVideoPlayMessageHandler.GetInstance().HandleTwoDPlayMessage(fromNativeParam.BizParam);
                }
                else if (fromNativeParam.BizId ==FromNativeParam.BizType.NativeClosedMessage.ToString())
                {
                    // For this BizId, BizParam is itself a JSON NativePanelParam.
                    NativePanelClosed(fromNativeParam.BizParam);
                }

            }
        }

        /// <summary>
        /// call when the native panel is closed,deal close event 
        /// </summary>
        public void NativePanelClosed(string fromNativeParam)
        {
            DordatorLog.LogKeyInfo("NativePanelClosed  and panelParam is :" + fromNativeParam);
            // Parses the payload, always closes the native panel page, then sends the stored close
            // key if it is non-empty. Example: a settings panel opened by OpenSettingPanel carries
            // OnCloseSettingPanel, so closing it sends OnCloseSettingPanel back through the
            // message service.
            NativePanel.NativePanelCtrl.NativePanelParam jsonParam =
                   JsonUtility.FromJson<NativePanel.NativePanelCtrl.NativePanelParam>(fromNativeParam);
            mScriptMgr.UiPageMgr.ClosePage(UiPanelType.NativePanel, new PanelParam());

            if (fromNativeParam != null && jsonParam.msgKeyToUnityWhenNativePanelClosed.Length > 0)
            {
                VRServiceManager.GetMessageService()
                        .SendMessage(jsonParam.msgKeyToUnityWhenNativePanelClosed, null);
            }
        }

        private void OnNativeMessageEnter3DView(System.Object param)
        {
            // Non-string payloads are ignored; for strings, Enter3DView runs from an
            // EVENT_ON_UPDATE action registered with the game-object service rather than inside
            // this callback.
            if (param != null &&param is string)
            {
                VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_UPDATE, (p) =>
                {
                    Enter3DView((string)param);

                }, null);
            }
        }

        /// <summary>
        /// Switches to the 3D scene at the ThreeD entry point with no scene parameter.
        /// </summary>
        private void NotifyEnter3DView()
        {
            DordatorLog.LogKeyInfo("NotifyEnter3DView");
            ScriptManager.GetInstance().SceneMgr.SwithchToScene(SceneType.ThreeDScene, SceneEntryPoint.ThreeD, null);
        }
    }
}
