/*
 * Fetches the list of connected Bluetooth input devices from the Android side. A query first
 * clears the cached list, then asks the native activity to report its devices. The answer arrives
 * later through the native message manager's callback, which parses a '|'-separated string into
 * the cached list. A coroutine polls that list every 0.1 s and passes it to the caller's action
 * once it is non-empty or after ten polls, so the caller waits about one second at most. Awake
 * must subscribe the callback before any query, or nothing can fill the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace ValleTra
{
    public class BluetoothHelper : BaseController
    {
        /// <summary>
        /// Replaced on each native callback and with a new empty list before each query.
        /// </summary>
        private List<String> mListBTs = new List<String>();
        private Dictionary<String, float> mAxisValues = new Dictionary<string, float>();

        void Awake()
        {
            mScriptMgr.NativeMessageMgr.OnBluetoothConnectedDevice += NativeMessageMgr_OnBluetoothConnectedDevice;
            mListBTs.Clear();
        }

        /// <summary>
        /// Replaces the field rather than adding to it, so a list already passed to a caller is not
        /// changed by later reports.
        /// </summary>
        void NativeMessageMgr_OnBluetoothConnectedDevice(String bts)
        {
            mListBTs = stringToList(bts);
        }

        void OnDistroy()
        {
            mScriptMgr.NativeMessageMgr.OnBluetoothConnectedDevice -= NativeMessageMgr_OnBluetoothConnectedDevice;
        }

        public event System.Action OnKeyDetectBTDisconnected;

        /// <summary>
        /// 获取蓝牙输入设备(遥控器，键盘，游戏手柄, 统一调用该方法)
        /// </summary>
        public void GetKeyboardJoystickBTs(System.Action<List<String>> action)
        {
            // Unity reports a destroyed component as null, so no coroutine starts on one. Starting
            // from a new empty list means an older result cannot satisfy the poll.
            if (this != null)
            {
                mListBTs = new List<String>();
                StartCoroutine(GetBTsCoroutine(action));
            }
        }

        /// <summary>
        /// Splits on '|' and drops entries that are empty or only whitespace, but keeps the others
        /// untrimmed: "a| |b " gives ["a", "b "]. A null input gives an empty list.
        /// </summary>
        List<String> stringToList(String str)
        {
            List<String> list = new List<String>();
            String[] lis = null;
            if (str != null)
            {
                lis = str.Split('|');
                foreach (var item in lis)
                {
                    if (!item.Trim().Equals(String.Empty))
                        list.Add(item);
                }
            }
            return list;
        }

        //0 蓝牙不支持0、1  支持；2 蓝牙可打开; 3 可连接
        public int GetBluetoothEnableStatus()
        {
            int status = 0;
            status = JNICallUtili.ConnectToActivity().Call<int>("checkIfBluetoothEnabled");
            return status;
        }

        private bool ifDetect;

        private IEnumerator GetBTsCoroutine(System.Action<List<String>> action)
        {
            string bts = String.Empty;
            // The returned string is discarded; the device list comes only through the native
            // callback.
            JNICallUtili.ConnectToActivity().Call<string>("getKeyboardJoystickBTs");
            int count = 0;
            while (count < 10)
            {
                count++;
                yield return new WaitForSeconds(0.1f);
                // Checks run at about 0.1 s, 0.2 s and so on up to 1.0 s; on the tenth the action
                // gets the list even if it is still empty. With a null action the loop still ends,
                // but nothing is logged or reported.
                if (mListBTs.Count > 0 || count == 10)
                {
                    if (action != null)
                    {
                        DordatorLog.Log("The numbers of connected BT input devices:" + mListBTs.Count);
                        action(mListBTs);
                    }
                    break;
                }

            }
            yield return null;
        }
    }
}
