using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// The key map of one controller model: which button or axis end performs each function.
    /// </summary>
    [Serializable]
    public class JoystickControlKeyInfo
    {
        public enum KeyFunction
        {
            NONE,
            Confirm,
            Down,
            Left,
            Right,
            Up,
            Return
        }

        /// <summary>
        /// NONE for a button; MAX or MIN for the positive or negative end of an axis.
        /// </summary>
        public enum KeyValue
        {
            NONE,
            MAX,
            MIN
        }

        [Serializable]
        public class JoystickKey
        {
            public string axisKey = string.Empty;
            public KeyValue keyValue;
            public KeyFunction keyAim;
        }

        public JoystickKey KeyConfirm = new JoystickKey();
        public JoystickKey KeyDown = new JoystickKey();
        public JoystickKey KeyLeft = new JoystickKey();
        public JoystickKey KeyReturn = new JoystickKey();
        public JoystickKey KeyRight = new JoystickKey();
        public JoystickKey KeyUp = new JoystickKey();

        public string ToJsonString()
        {
            return JsonUtility.ToJson(this);
        }
    }
}
