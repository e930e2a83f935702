/*
 * Holds the state for detecting which controller key the user presses. It has events for timeout,
 * success, a detected Bluetooth name and disconnect, a one-shot timer type, and the same button
 * and axis name tables that JoystickControllerInput polls.
 */
using UnityEngine;
using System.Collections.Generic;
using Belvorix.ScriptableObject;
using System;
using System.Threading;
using Belvorix.Platform;




namespace ValleTra
{
    public class JoystickDetect : BaseController
    {
        private JoystickControlKeyInfo.KeyFunction mKeyFuntion;
        public event Action OnKeyDetectTimeout;
        public event Action<JoystickControlKeyInfo.JoystickKey> OnKeyDetectSuccess;
        public event Action<string> OnBTNameDetected;
        public event Action OnKeyDetectBTDisconnected;
        JoystickControlKeyInfo.JoystickKey mKey = new JoystickControlKeyInfo.JoystickKey();
        DetectTimer mDetectTimer;

        /// <summary>
        /// Fires once, since IsRepeated returns false. GetDelayedTimeMs returns 1000 × 1000 =
        /// 1,000,000; the first assignment is overwritten by the same product.
        /// </summary>
        private class DetectTimer : TimerService.Timer
        {
            public DetectTimer(Action onTimer) : base(onTimer) { }
            public override bool IsRepeated()
            {
                return false;
            }

            protected override int GetDelayedTimeMs()
            {
                int time = 1 * 1000 * 1000;
                time = 1000 * 1000;
                return time;
            }
        }

        /// <summary>
        /// Per-axis value store with the same shape as the one in JoystickControllerInput.
        /// </summary>
        private Dictionary<string, float> mAxisValues = new Dictionary<string, float>();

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
        /// An empty string means no iOS key is pending.
        /// </summary>
        private string mKeyIOS = string.Empty;
        private bool ifDetect;
    }
}
