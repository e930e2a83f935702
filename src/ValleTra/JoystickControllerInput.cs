/*
 * Turns Bluetooth controller input into VR input actions. While enabled, each frame it polls Unity
 * joystick buttons and axes, plus the last key string sent by the native iOS callback. It maps
 * each hit to a key function through the current key map and fires a click, swipe or cancel on the
 * main camera's VR input. Input is enabled through SetCtrollerEnableByName on Awake, on resume,
 * and when the one named device connects over Bluetooth. Any Bluetooth disconnect stops it. Every
 * dispatch clears the collected axis values and the pending iOS key, so that state lasts only
 * until the next action fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Belvorix.ScriptableObject;
using System;
using System.Linq;
using Belvorix.Platform;



namespace ValleTra
{
    public class JoystickControllerInput : BaseController
    {
        /// <summary>
        /// Key map read by both lookup methods. Only EnableJoystickInput sets it, and Update reads
        /// it once input is enabled.
        /// </summary>
        private JoystickControlKeyInfo mCurrentJoystickKeys;
        /// <summary>
        /// Largest-magnitude reading seen for each axis name since the last dispatched action.
        /// Entries stay across frames until VRInputJoystickInputActionMapGeneric clears them.
        /// </summary>
        private Dictionary<string, float> mAxisValues = new Dictionary<string, float>();

        /// <summary>
        /// Polled in order each frame with Input.GetButtonDown, so every name must exist in the
        /// project's Input settings. A press is looked up with the default KeyValue NONE.
        /// </summary>
        private string[] mJoystickButtonList = new string[]
        {
            "JoystickButton0",
            "JoystickButton1",
            "JoystickButton2",
            "JoystickButton3",
            "JoystickButton4",
            "JoystickButton5",
            "JoystickButton6",
            "JoystickButton7",
            "JoystickButton8",
            "JoystickButton9",
        };

        /// <summary>
        /// Read each frame with Input.GetAxis. The sign of a reading picks KeyValue MAX or MIN for
        /// the lookup.
        /// </summary>
        private string[] mJoystickAxisList = new string[]
        {
            "JoystickAxis1",
            "JoystickAxis2",
            "JoystickAxis3",
            "JoystickAxis4",
            "JoystickAxis5",
            "JoystickAxis6",
            "JoystickAxis7"
        };

        /// <summary>
        /// Key string from the native iOS callback, where empty means nothing is pending. It is
        /// handled at most once, on the next enabled Update, and any dispatch clears it.
        /// </summary>
        private string mKeyIOS = string.Empty;
        /// <summary>
        /// Gates only the Return function; every other mapped key still fires when this is false.
        /// </summary>
        private bool mEnableReturn = true;
        private bool mEnableJoystickInput;

        public event Action<string> OnBTNameDetected;
        public event Action<string> OnKeyDetectBTDisconnected;
        public event Action<string> OnKeyDetectBTConnected;
        private BluetoothHelper mBluetoothHelper;

        /// <summary>
        /// Key info loaded by controller name. It is handed to EnableJoystickInput and becomes
        /// mCurrentJoystickKeys.
        /// </summary>
        public JoystickControlKeyInfo mKeyInfo = new JoystickControlKeyInfo();

        public bool EnableReturn
        {
            get
            {
                return mEnableReturn;
            }

            set
            {
                mEnableReturn = value;
            }
        }

        public bool EnableJoystick
        {
            get
            {
                return mEnableJoystickInput;
            }
            set
            {
                mEnableJoystickInput = value;
            }
        }

    

        enum ValleTraControllerSpecialButton
        {
            Others,
            HOME,
            MENU
        }

        ValleTraControllerSpecialButton mSpecialButton = ValleTraControllerSpecialButton.Others;

        /// <summary>
        /// Does nothing when the handler's name list is null or lacks ctrName, so an unknown name
        /// leaves the previous key map and enabled state unchanged. Otherwise it loads that
        /// controller's key map and starts input.
        /// </summary>
        public void SetCtrollerEnableByName(string ctrName)
        {
            List<string> keyboardNameList = JoystickControlJsonHandler.GetJoystickNames();
            if (keyboardNameList != null && keyboardNameList.Contains(ctrName))
            {
                mKeyInfo = JoystickControlJsonHandler.GetJoystickContollerKeyInfoByName(ctrName);
                DordatorLog.LogError("EnableJoystickInput successfully, the mkeyinfo is :" + mKeyInfo.ToJsonString());
                EnableJoystickInput(mKeyInfo);
            }
        }

       
        /// <summary>
        /// The handlers added here are removed again in OnDestroy, so keep both lists in step.
        /// </summary>
        private new void Awake()
        {
            mScriptMgr.NativeMessageMgr.OnBluetoothStatusChanged += NativeMessageMgr_OnBluetoothStatusChanged;
            mScriptMgr.NativeMessageMgr.OnBluetoothKeyAndroid += NativeMessageMgr_OnBluetoothKeyAndroid;
            mScriptMgr.NativeMessageMgr.OnBluetoothKeyIOS += NativeMessageMgr_OnBluetoothKeyIOS;

            mBluetoothHelper = ScriptManager.GetInstance().SceneMgr.gameObject.GetComponent<BluetoothHelper>();
            GetConnectedBTAndEnable();
        }

        /// <summary>
        /// The enable runs inside the helper's callback, and only when the returned list holds the
        /// one device name checked here. Any other connected controller is ignored.
        /// </summary>
        private void GetConnectedBTAndEnable()
        {
            mBluetoothHelper.GetKeyboardJoystickBTs((joysticks) =>
            {
                if (joysticks.Contains("syleVo VR"))
                {
                    SetCtrollerEnableByName("syleVo VR");
                }
            });
        }

        /// <summary>
        /// Repeats the connected-device check when the app resumes, since the controller set may
        /// have changed while it was paused.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                GetConnectedBTAndEnable();
            }
        }


        private void OnDestroy()
        {
            mScriptMgr.NativeMessageMgr.OnBluetoothStatusChanged -= NativeMessageMgr_OnBluetoothStatusChanged;
            mScriptMgr.NativeMessageMgr.OnBluetoothKeyAndroid -= NativeMessageMgr_OnBluetoothKeyAndroid;
            mScriptMgr.NativeMessageMgr.OnBluetoothKeyIOS -= NativeMessageMgr_OnBluetoothKeyIOS;

        }

        /// <summary>
        /// Overwrites any key not yet handled, so if two iOS keys arrive before one Update, only
        /// the second is seen.
        /// </summary>
        private void NativeMessageMgr_OnBluetoothKeyIOS(string obj)
        {
            mKeyIOS = obj;
        }

        private void NativeMessageMgr_OnBluetoothKeyAndroid(string arg1, string arg2)
        {

        }

        /// <summary>
        /// A disconnect of any device stops input, not only the mapped controller, and listeners
        /// hear about it before input stops. On connect the controller's key map is taken and the
        /// enable only scheduled, so listeners run before polling begins.
        /// </summary>
        private void NativeMessageMgr_OnBluetoothStatusChanged(string arg1, NativeMessageManager.BTStatus arg2)
        {
            DordatorLog.LogError("arg1: " + arg1 + " arg2:" + arg2);
            if (arg2 == NativeMessageManager.BTStatus.Disconnected)
            {
                if (OnKeyDetectBTDisconnected != null)
                {
                    OnKeyDetectBTDisconnected.Invoke(arg1);
                }
                StopJoystickInput();
            }
            else if (arg2 == NativeMessageManager.BTStatus.Connected)
            {
                // Only this device name loads a key map, while the connected event below is raised
                // for every device.
                if (arg1.Equals("syleVo VR"))
                {
                    DordatorLog.LogError("arg1.Equals(ControllerName.IQIYIVRController)");
                    SetCtrollerEnableByName(arg1);
                }
                if (OnKeyDetectBTConnected != null)
                {
                    OnKeyDetectBTConnected.Invoke(arg1);
                }
            }
        }

        /// <summary>
        /// Nothing is polled until the deferred enable sets the flag. StopJoystickInput clears the
        /// flag at once.
        /// </summary>
        void Update()
        {
            if (!mEnableJoystickInput) return;
            AxisKeyFilter();
        }

        /// <summary>
        /// Starting before storing the keys works because the coroutine sets the flag only at end
        /// of frame. By then mCurrentJoystickKeys is in place for the next Update to read.
        /// </summary>
        public void EnableJoystickInput(JoystickControlKeyInfo controllerKeys)
        {
            DordatorLog.Log("EnableJoystickInput is called ");
            StartJoystickInput();
            mCurrentJoystickKeys = controllerKeys;
        }

        public void StartJoystickInput()
        {
            StartCoroutine(StartJosystickInput());
        }

        /// <summary>
        /// Waits for end of frame before enabling input and announcing it. A stop earlier in that
        /// same frame runs first, so this coroutine still sets the flag afterwards.
        /// </summary>
        IEnumerator StartJosystickInput()
        {
            yield return new WaitForEndOfFrame();
            mEnableJoystickInput = true;
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnCBControllerEnabled, true);
        }

        /// <summary>
        /// Takes effect immediately, unlike the start, and sends the same message with false.
        /// </summary>
        public void StopJoystickInput()
        {
            mEnableJoystickInput = false;
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnCBControllerEnabled, false);
        }

        /// <summary>
        /// Checks the six mapped keys in a fixed order: Confirm, Down, Left, Return, Right, Up. It
        /// returns the keyAim of the first key whose axisKey and keyValue both match, so with
        /// duplicates the earlier key wins, and no match gives NONE. Buttons pass the default NONE,
        /// so a button entry matches only if its keyValue is NONE.
        /// </summary>
        private JoystickControlKeyInfo.KeyFunction GetKeyFunctionGeneric(string axis, JoystickControlKeyInfo.KeyValue value = JoystickControlKeyInfo.KeyValue.NONE)
        {
            if (mCurrentJoystickKeys.KeyConfirm.axisKey.Equals(axis) && mCurrentJoystickKeys.KeyConfirm.keyValue == value)
            {
                return mCurrentJoystickKeys.KeyConfirm.keyAim;
            }
            if (mCurrentJoystickKeys.KeyDown.axisKey.Equals(axis) && mCurrentJoystickKeys.KeyDown.keyValue == value)
            {
                return mCurrentJoystickKeys.KeyDown.keyAim;
            }
            if (mCurrentJoystickKeys.KeyLeft.axisKey.Equals(axis) && mCurrentJoystickKeys.KeyLeft.keyValue == value)
            {
                return mCurrentJoystickKeys.KeyLeft.keyAim;
            }
            if (mCurrentJoystickKeys.KeyReturn.axisKey.Equals(axis) && mCurrentJoystickKeys.KeyReturn.keyValue == value)
            {
                return mCurrentJoystickKeys.KeyReturn.keyAim;
            }
            if (mCurrentJoystickKeys.KeyRight.axisKey.Equals(axis) && mCurrentJoystickKeys.KeyRight.keyValue == value)
            {
                return mCurrentJoystickKeys.KeyRight.keyAim;
            }
            if (mCurrentJoystickKeys.KeyUp.axisKey.Equals(axis) && mCurrentJoystickKeys.KeyUp.keyValue == value)
            {
                return mCurrentJoystickKeys.KeyUp.keyAim;
            }
            return JoystickControlKeyInfo.KeyFunction.NONE;
        }

        /// <summary>
        /// Fires the camera's VR input for the function when the script manager and camera input
        /// exist. It then clears the axis buffer and the pending iOS key, even when nothing fired.
        /// A button press therefore drops the axis readings and the iOS key gathered so far in that
        /// frame.
        /// </summary>
        private void VRInputJoystickInputActionMapGeneric(JoystickControlKeyInfo.KeyFunction keyFunction)
        {
            if (mScriptMgr != null && mScriptMgr.MainCameraVrInput != null)
            {
                switch (keyFunction)
                
                {
                    case JoystickControlKeyInfo.KeyFunction.Confirm:
                        mScriptMgr.MainCameraVrInput.TrigClick();
                        break;
                    case JoystickControlKeyInfo.KeyFunction.Down:
                        mScriptMgr.MainCameraVrInput.TrigSwipe(VRStandardAssets.Utils.VRInput.SwipeDirection.DOWN);
                        break;
                    case JoystickControlKeyInfo.KeyFunction.Left:
                        mScriptMgr.MainCameraVrInput.TrigSwipe(VRStandardAssets.Utils.VRInput.SwipeDirection.RIGHT);
                        break;
                    case JoystickControlKeyInfo.KeyFunction.Right:
                        mScriptMgr.MainCameraVrInput.TrigSwipe(VRStandardAssets.Utils.VRInput.SwipeDirection.LEFT);
                        break;
                    case JoystickControlKeyInfo.KeyFunction.Up:
                        mScriptMgr.MainCameraVrInput.TrigSwipe(VRStandardAssets.Utils.VRInput.SwipeDirection.UP);
                        break;
                    case JoystickControlKeyInfo.KeyFunction.Return:
                        // Return becomes a cancel only while EnableReturn is true, and the
                        // clearing below still runs either way.
                        if (mEnableReturn)
                        {
                            mScriptMgr.MainCameraVrInput.TrigCancel();
                        }
                        break;
                    case JoystickControlKeyInfo.KeyFunction.NONE:
                        break;
                    default:
                        break;
                }
            }
            if (mAxisValues != null)
            {
                mAxisValues.Clear();
            }
            mKeyIOS = string.Empty;
            
        }



        /// <summary>
        /// Uses the same order as GetKeyFunctionGeneric but compares only axisKey and ignores
        /// keyValue, because the iOS key arrives as a plain string.
        /// </summary>
        private JoystickControlKeyInfo.KeyFunction GetKeyFunctioniOS(string key)
        {
            if (mCurrentJoystickKeys.KeyConfirm.axisKey.Equals(key))
            {
                return mCurrentJoystickKeys.KeyConfirm.keyAim;
            }
            if (mCurrentJoystickKeys.KeyDown.axisKey.Equals(key))
            {
                return mCurrentJoystickKeys.KeyDown.keyAim;
            }
            if (mCurrentJoystickKeys.KeyLeft.axisKey.Equals(key))
            {
                return mCurrentJoystickKeys.KeyLeft.keyAim;
            }
            if (mCurrentJoystickKeys.KeyReturn.axisKey.Equals(key))
            {
                return mCurrentJoystickKeys.KeyReturn.keyAim;
            }
            if (mCurrentJoystickKeys.KeyRight.axisKey.Equals(key))
            {
                return mCurrentJoystickKeys.KeyRight.keyAim;
            }
            if (mCurrentJoystickKeys.KeyUp.axisKey.Equals(key))
            {
                return mCurrentJoystickKeys.KeyUp.keyAim;
            }
            return JoystickControlKeyInfo.KeyFunction.NONE;
        }

        /// <summary>
        /// Runs before the mapped action, so a matching key triggers both this and its own key-map
        /// function. Button2 or esc goes home only in a 3D scene. Button3 or contextmenu calls the
        /// menu click on each sub page that exists, which means both pages when both are present.
        /// </summary>
        private void ValleTraContollerSpecialCheck(string value)
        {
            if (value.Equals("JoystickButton2") || value.Equals("esc"))
            {
                SceneManager tempSceneMgr = ScriptManager.GetInstance().SceneMgr;
                if (tempSceneMgr.CurrentSceneType == SceneType.ThreeDScene)
                {
                    ThreeD.ViewManager.GetInstance().BackToHome();
                }
            }
            else if (value.Equals("JoystickButton3") || value.Equals("contextmenu"))
            {
                if (ScriptManager.GetInstance().SubVideoPage != null)
                {
                    ScriptManager.GetInstance().SubVideoPage.ValleTraControllerMenuClick();
                }
                if (ScriptManager.GetInstance().SubPanoramaPage != null)
                {
                    ScriptManager.GetInstance().SubPanoramaPage.ValleTraControllerMenuClick();
                }
            }
        }

        /// <summary>
        /// Polls buttons first, then axes, then the iOS key. A dispatch at any stage clears the
        /// axis buffer and the iOS key, so later stages in the same frame see that cleared state.
        /// </summary>
        private void AxisKeyFilter()
        {
            mSpecialButton = ValleTraControllerSpecialButton.Others;

            for (int i = 0; i < mJoystickButtonList.Length; i++)
            {
                var button = mJoystickButtonList[i];
                if (Input.GetButtonDown(button))
                {
                        DordatorLog.Log(string.Format("Detected key: " + button));
                        ValleTraContollerSpecialCheck(button);// for function of home keys and menu buttons
                        VRInputJoystickInputActionMapGeneric(GetKeyFunctionGeneric(button));
                }
            }
            for (int i = 0; i < mJoystickAxisList.Length; i++)
            {
                GetUnityAxis(mJoystickAxisList[i]);
            }
            if (mKeyIOS != string.Empty)
            {
                ValleTraContollerSpecialCheck(mKeyIOS);
                VRInputJoystickInputActionMapGeneric(GetKeyFunctioniOS(mKeyIOS));
            }

        }

        /// <summary>
        /// Stores this axis's reading when it is non-zero, keeping the larger magnitude across
        /// frames. It then finds the largest signed value over all stored axes and fires nothing if
        /// that value's magnitude is under 0.4. For example, readings 0.3 and 0.7 give 0.7 and
        /// fire, and a lone -0.8 fires. Readings of -0.8 and 0.1 give 0.1, so nothing fires.
        /// </summary>
        private void GetUnityAxis(string axis)
        {
            float axisValue = Input.GetAxis(axis);
            // A zero reading leaves the buffer unchanged, but the check below still runs on
            // earlier entries.
            if (!axisValue.Equals(0))
            {
                Debug.Log("Read axis value from " + axis + " Value is " + axisValue);
                if (!mAxisValues.ContainsKey(axis))
                {
                    mAxisValues.Add(axis, axisValue);
                }
                else if (Math.Abs(mAxisValues[axis]) < Math.Abs(axisValue))
                {
                    mAxisValues[axis] = axisValue;
                }
            }

            if (mAxisValues.Count == 0)
            {
                return;
            }
            float maxValue = Single.MinValue;
            foreach (var item in mAxisValues)
            {
                var value = item.Value;
                if (value > maxValue)
                {
                    maxValue = value;
                }
            }
            if (Math.Abs(maxValue) < 0.4f)
            {
                return;
            }
            string key = mAxisValues.FirstOrDefault(x => x.Value == mAxisValues.Values.Max()).Key;

            // The lookup uses this call's axis and the sign of its own reading: MAX for a positive
            // reading and MIN otherwise, including zero.
            VRInputJoystickInputActionMapGeneric(GetKeyFunctionGeneric(axis, (axisValue > 0 ? JoystickControlKeyInfo.KeyValue.MAX : JoystickControlKeyInfo.KeyValue.MIN)));

        }

    }
}
