/*
 * Holds the platform identifier strings as public static fields. Unlike the const names in
 * VRDeviceNames, these are not readonly, so any code can reassign them at run time and every later
 * reader sees the new value. For the same reason they cannot be used where a compile-time constant
 * is required, such as a switch case label.
 */
using System;

namespace ValleTra
{
	public class PlatformName
	{
		public static String PlatformDeepoonVR = "DeepoonVR";
		public static String PlatformFiresVR = "FiresVR";
		public static String PlatformGearVR = "GearVR";
		public static String PlatformGoogleVR = "GoogleVR";
		public static String PlatformGoogleiOSVR = "GoogleiOSVR";
		public static String PlatformGoogleVRPlugin = "PluginAndroid";
		public static String PlatformGoogleVRSpecialAllInOne = "SpecialAllInOneAndroid";
		public static String PlatformHuaweiVR = "HuaweiVR";
		public static String PlatformIdealensVR = "IdealensVR";
		public static String PlatformXiaoMiVR = "MiVR";
		public static String PlatformNibiruVR = "NibiruVR";
		public static String PlatformPicoVR = "PicoVR";
		public static String PlatformVivoVR = "VivoVR";
		public static String PlatformStormVR = "StormVR";
		public static String PlatformHTCVive = "HTCVive";
		public static String PlatformValleTra = "ValleTra";
        public static String PlatformPSVR = "PSVR";
    }
}
