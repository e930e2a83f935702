using UnityEngine;

namespace ValleTra
{
    public class JoystickUtil
    {
        public static string[] GetCurrentConnectedJoystick()
        {

            return Input.GetJoystickNames();
        }

        /// <summary>
        /// check bluetooth status by native watch thread 
        /// </summary>
        public static void StartDetectBluetoothStatus()
        {
            // The activity looks up the Java method by name at run time, so renaming either side
            // breaks the call only when it runs, not at build.
            JNICallUtili.ConnectToActivity().Call("startBluetoothStatusDetect");
        }

        /// <summary>
        /// stop bluetooth statsu detect by native
        /// </summary>
        public static void StopDetectBluetoothStatus()
        {
            JNICallUtili.ConnectToActivity().Call("stopBluetoothStatusDetect");
        }
    }
}
