using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Java calls that log a failure instead of throwing; a failed call leaves the result unchanged.
    /// </summary>
    public static class JNICallUtili
    {
        private static AndroidJavaObject mActivity;

        public static AndroidJavaClass GetClass(string className)
        {
            try
            {
                return new AndroidJavaClass(className);
            }
            catch (Exception e)
            {
                DordatorLog.LogError("JNICallUtili.GetClass : " + className + " : " + e);
                // Null on failure. Callers have to check before using the class.
                return null;
            }
        }

        /// <summary>
        /// If the call throws (a null cls included), result keeps its previous value, so callers
        /// preset the default they want.
        /// </summary>
        public static void CallStaticMethod<T>(ref T result, AndroidJavaClass cls, string method)
        {
            try
            {
                result = cls.CallStatic<T>(method);
            }
            catch (Exception e)
            {
                DordatorLog.LogError("JNICallUtili.CallStaticMethod : " + method + " : " + e);
            }
        }

        public static void CallObjectMethod<T>(ref T result, AndroidJavaObject obj, string method)
        {
            try
            {
                result = obj.Call<T>(method);
            }
            catch (Exception e)
            {
                DordatorLog.LogError("JNICallUtili.CallObjectMethod : " + method + " : " + e);
            }
        }

        public static AndroidJavaObject ConnectToActivity()
        {
            // The activity is fetched once and cached for the life of the process. A null result
            // is fetched again on the next call.
            if (mActivity == null)
            {
                using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    mActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
            return mActivity;
        }
    }
}
