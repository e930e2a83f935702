/*
 * Answers platform questions for the rest of the app with fixed values for an Android
 * Cardboard-type phone build. Most CheckIf methods return constants, the device type is Cardboard,
 * and the VR property is Google VR on Android. Other helpers call Android activity methods by name
 * through JNICallUtili, set the screen orientation, pass lens parameters to the device profile
 * manager, and choose a registration ID and agent type. All members are static; only
 * GetPlatformName and GetPlatformType depend on ScriptManager's CameraController existing.
 */
using Belvorix.Platform;
using Belvorix.Gvr.Plugin;
using UnityEngine.EventSystems;
using System;

namespace ValleTra
{
    public class PlatformManager
    {
        public enum DeviceType{
            CardboardDevice = 0,/*magic band*/
            GearVRDevice = 1,/*Gear VR*/
            AllInOneDeviceMobile = 2,
            AllInOneDevicePC = 3
        }

        /// <summary>
        /// Builds a new property object on every call; nothing is cached.
        /// </summary>
        public static BaseVPlatformProperty GetVRPlatformProperty()
        {
            BaseVPlatformProperty tempBaseVPlatformProperty = null;
            tempBaseVPlatformProperty = new GoogleVRPlatformProptery(PlatformName.PlatformGoogleVR, PlatformType.TypeCBAndroid);
            return tempBaseVPlatformProperty;
        }

        /// <summary>
        /// True for both carrier data and local-area reachability; it does not show that any given
        /// server answers.
        /// </summary>
        public static bool NetworkReachable()
        {
            return (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable);
        }

        public static UnityEngine.NetworkReachability GetNetworkType()
        {
            return UnityEngine.Application.internetReachability;
        }

        /// <summary>
        /// A JNI call by method name; the string must match a method on the Android activity, or
        /// the call fails at runtime.
        /// </summary>
        public static void EnableSetting()
        {
            JNICallUtili.ConnectToActivity().Call("hookSettingButton");
        }
		
        /// <summary>
        /// Paired with ShowLayer; both are plain activity calls and no visibility state is kept
        /// here.
        /// </summary>
        public static void HideLayer()
        {
            JNICallUtili.ConnectToActivity().Call("hideLayer");

        }
        public static void ShowLayer() {
            JNICallUtili.ConnectToActivity().Call("showLayer");

        }

        public static void ShowNavigationBar(bool show)
        {
        }

        public static bool IsEditor()
        {
            
                return false;
            
        }

        public static bool CheckIfPSVR()
        {
            return false;
        }

        public static bool CheckIfIPadPlatform()
        {
            bool result = false;
            return result;
        }

        public static bool CheckIfCardboardCategory()
        {
            return true;
        }

        public static bool CheckIfFullCardboardCategory()
        {
            return true;
        }

        public static bool CheckIfCB()
        {
            return true;
        }

        public static bool CheckIfYK()
        {
            return false;
        }

        public static bool CheckIfFullCardboardCategoryAndroid()
        {
            return true;
        }

        public static bool CheckIfHaveTwoDUI()
        {
            return false;
        }

        /// <summary>
        /// CheckIfValleTra and CheckIfHuaweiVR return false and CheckIfCardboardCategory returns
        /// true, so the result is always EnableHeadControl.
        /// </summary>
        public static bool CheckIfHeadControl()
        {
            if (CheckIfValleTra() || CheckIfHuaweiVR())
            {
                return EnableHeadControl;
            }
            if (CheckIfCardboardCategory() == false)
            {
                return false;
            }
            else
            {
                return EnableHeadControl;
            }
        }

        /// <summary>
        /// Always returns CardboardDevice.
        /// </summary>
        public static DeviceType GetDeviceType()
        {
            DeviceType DeviceType = DeviceType.CardboardDevice;
            return DeviceType;
        }

        /// <summary>
        /// Always false here, because CheckIfCardboardiOS returns false.
        /// </summary>
        public static bool IsSkipUpdate()
        {
            if (CheckIfCardboardiOS())
            {
                return true;
            }
            return false;
        }

        public static bool CheckIfCardboardiOS()
        {
            return false;
        }

        public static bool CheckIfCardBoardAndroid() 
        {
            return true;
        }

        public static bool CheckIfCBAndroidCellPhone()
        {
            return true;
        }

        public static bool CheckIfMiVR()
        {
            return false;
        }

        public static bool CheckIfMIVRAllinOne()
        {
            return false;
        }

        public static bool CheckIfPicoVR()
        {
            return false;
        }

        public static bool CheckIfIdealensVR()
        {
            return false;
        }

        public static bool CheckIfStormVR()
        {
            return false;
        }

        public static bool CheckIfCardboardAndroidPlugin()
        {
            return false;
        }

        public static bool CheckIfCardboardSpecialAllInOneAndroid()
        {
            return false;
        }

        public static bool CheckIfGearVR()
        {
            return false;
        }

        public static bool CheckIfHTCVive()
        {
            return false;
        }

        public static bool CheckIfEditor()
        {
            return false;
        }

        /// <summary>
        /// Assigns only when the orientation differs, so a screen already in LandscapeLeft is left
        /// untouched.
        /// </summary>
        public static void SetDefaultPhoneOrientationVR()
        {
            if (UnityEngine.Screen.orientation != UnityEngine.ScreenOrientation.LandscapeLeft)
            {
                UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.LandscapeLeft;
            }
        }

        public static void SetDefaultPhoneOrientation2D()
        {
            if (UnityEngine.Screen.orientation != UnityEngine.ScreenOrientation.Portrait)
            {
                // Logged at error level, so the change shows up even with lower log levels
                // filtered out.
                DordatorLog.LogError("Set default orientation to be Portait.................");
                UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;
            }
        }

        /// <summary>
        /// Logs all ten values, then passes them unchanged and in the same order to
        /// BelvorixDeviceProfileManager, so the argument order must match that method's parameters.
        /// </summary>
        public static void SetGVRProfile(float outer, float upper, float inner, float lower, float separation,
            float offset, float screenDistance, int alignment, float coef1, float coef2)
        {
            DordatorLog.LogKeyInfo("SetGVRProfile: " + outer + ", " + upper + ", " + inner + ", " + lower + ", " + separation
                + ", " + offset + ", " + screenDistance + ", " + alignment + ", " + coef1 + ", " + coef2 + ".");
            BelvorixDeviceProfileManager.GetInstance().SetGVRProfile(outer, upper, inner, lower, separation,
                                                                offset, screenDistance, alignment, coef1, coef2);
        }

        /// <summary>
        /// Mutable flag that CheckIfHeadControl returns, so changing it changes that method's
        /// result directly.
        /// </summary>
        public static bool EnableHeadControl = true;

        private static string TW_UUID_ANDROID = "2222222222223232323";
        private static string TW_UUID_IOS = "2222222222223232323";

        private static string ANDROID_REG_TPID = "02023501010000000000";
        private static string ANDROID_REG_TPID_TW = "02023501010000000000";
        private static string IOS_REG_TPID = "02033501010000000000";
        private static string IOS_REG_TPID_TW = "02033501010010000000";
        private static string WINDOWS_REG_TPID = "02023501010000000000";
        private static string PSVR_REG_TPID = "13103501010000000000";

        private static string ANDROID_REG_AGENT_TYPE = "176";
        private static string IOS_REG_IOS_TYPE = "177";
        private static string WINDOWS_REG_AGENT_TYPE = "215";
        private static string PS_REG_AGENT_TYPE = "222";

        /// <summary>
        /// Always returns 1.
        /// </summary>
        public static uint GetRegisterType()
        {
            return 1;
        }

        /// <summary>
        /// Only an exact match with TW_UUID_ANDROID selects the TW registration ID; every other
        /// string gets the default Android ID. A null uuid throws NullReferenceException at Equals.
        /// </summary>
        public static string GetPTID(string uuid)
        {
                if (uuid.Equals(TW_UUID_ANDROID))
                {
                    return ANDROID_REG_TPID_TW;
                }
                else
                {
                    return ANDROID_REG_TPID;
                }
        }

        /// <summary>
        /// Always returns the Android agent type, whatever the platform.
        /// </summary>
        public static string GetAgentType()
        {
                return ANDROID_REG_AGENT_TYPE;
        }

        /// <summary>
        /// Paired with ResetScreenBrightness; the activity method name is passed exactly as written
        /// here.
        /// </summary>
        public static void Set3DScreenBrightness()
        {
            JNICallUtili.ConnectToActivity().Call("set3DBirghtness");
        }

        public static void ResetScreenBrightness()
        {
            JNICallUtili.ConnectToActivity().Call("resetBrightness");
        }

        public static void SetCardboardStyle()
        {
            JNICallUtili.ConnectToActivity().Call("setStyle");
        }

        /// <summary>
        /// Unlike SetDefaultPhoneOrientation2D, this sets Portrait without checking the current
        /// orientation and without logging.
        /// </summary>
        public static void SetInitialOrientation()
        {
            UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;

        }

        public static bool CheckIfIos10OrNewer()
        {
            return false;
        }

        public static bool CheckIfHuaweiVR()
        {
            return false;
        }

        public static bool CheckIfValleTra()
        {
            return false;
        }

        /// <summary>
        /// Always returns EnablePart.
        /// </summary>
        public static BackDoorConfig.BackDoorConfigEnum GetBackDoorConfig()
        {
            return BackDoorConfig.BackDoorConfigEnum.EnablePart;
        }

        /// <summary>
        /// Always true; the first assignment is overwritten.
        /// </summary>
        public static bool CheckIfAndroidPlatform()
        {
            bool result = false;
            result = true;
            return result;
        }

        /// <summary>
        /// Needs the ScriptManager singleton and its CameraController to exist when called, as does
        /// GetPlatformType.
        /// </summary>
        public static string GetPlatformName()
        {
            return ScriptManager.GetInstance().CameraController.PlatformName;
        }

        public static PlatformType GetPlatformType()
        {
            return ScriptManager.GetInstance().CameraController.PlatformType;
        }
    }
}
