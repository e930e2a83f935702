/*
 * Windows version of SystemInfoService. The device id, MAC address, volume and disk space come
 * from native library calls, and the UUID, API key and version name are pushed to that library.
 * Brand, OS version, platform id and version name are fixed strings, and network info comes from
 * Unity reachability. Most app, permission, settings, clipboard and crash hooks are empty or
 * return constant answers.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using LitJson;
using ValleTra;

class WinSystemInfoService : SystemInfoService
{
    /// <summary>
    /// Out-parameter wrappers that receive a native pointer, which the refresh methods pass to
    /// StringUtil.GetString.
    /// </summary>
    struct StMacAddress
    {
        public IntPtr macAddress;
    }

    struct StDeviceID
    {
        public IntPtr deviceID;
    }

    /// <summary>
    /// All imports resolve against one native library; if it cannot be loaded, the first call
    /// throws DllNotFoundException.
    /// </summary>
    [DllImport("qiyiplayer")]
    static private extern void SystemInfoGetMacAddress(out StMacAddress macAddress);
    [DllImport("qiyiplayer")]
    static private extern void SystemInfoGetDeviceId(out StDeviceID deviceId);
    [DllImport("qiyiplayer")]
    static private extern void SystemInfoSetVolume(System.Int32 volume);
    [DllImport("qiyiplayer")]
    static private extern System.Int32 SystemInfoGetVolume();
    [DllImport("qiyiplayer")]
    public static extern void SystemInfoUpdateUUID(string uuid);
    [DllImport("qiyiplayer")]
    public static extern void SystemInfoUpdateApiKey(string apiKey);
    [DllImport("qiyiplayer")]
    public static extern void SystemInfoUpdateAppVersionName(string appVersionName);
    [DllImport("qiyiplayer")]
    private static extern System.UInt64 SystemInfoGetFreeSpace();
    [DllImport("qiyiplayer")]
    private static extern System.UInt64 SystemInfoGetTotalSpace();

    public WinSystemInfoService() : base(){

    }

    protected override void RefreshNetworkInfo()
    {
        // Local-area reachability maps to Ethernet and carrier data to 3G; no reachability yields
        // an empty string.
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                mNetworkInfo = "Ethernet";
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                mNetworkInfo = "3G";
                break;
            case NetworkReachability.NotReachable:
            default:
                mNetworkInfo = string.Empty;
                break;
        }
    }
    
    protected override void RefreshMacAddress()
    {
        StMacAddress ret = new StMacAddress();
        SystemInfoGetMacAddress(out ret);
        mMacAddress = StringUtil.GetString(ret.macAddress);      
    }

    protected override void RefreshDeviceId()
    {
        StDeviceID ret = new StDeviceID();
        SystemInfoGetDeviceId(out ret);
        mDeviceId = StringUtil.GetString(ret.deviceID);
    }

    protected override void RefreshMobileDeviceId()
    {
        // Reuses mDeviceId when it is filled, which Initialize sets up by calling RefreshDeviceId
        // first. Only an empty id triggers a second native query.
        if (StringUtil.IsEmpty(mDeviceId))
        {
            StDeviceID ret = new StDeviceID();
            SystemInfoGetDeviceId(out ret);
            mMobileDeviceId = StringUtil.GetString(ret.deviceID);
        }
        else
        {
            mMobileDeviceId = mDeviceId;
        }
    }
        
    protected override void RefreshBrand()   
    {
        mBrand = "PC";
    }

    protected override void RefreshOSVersion()
    {
        mOSVersion = "Windows";
    }

    public override void SetVolume(float volume)
    {
        // Scales the float fraction to a whole percent and truncates, so 0.555 becomes 55.
        // GetVolume divides by 100 to return to a fraction.
        SystemInfoSetVolume((int)(volume * 100));
    }

    public override float GetVolume()
    {
        int volume = SystemInfoGetVolume();
        return volume / 100.0f;
    }

    public override void RegisterVolumeChangeListener()
    {
    }

    public override void UnregisterVolumeChangeListener()
    {
    }

    public override void RefreshUUID(string uuid)
    {
        SystemInfoUpdateUUID(uuid);
    }

    public override void RefreshApiKey(string apiKey)
    {
        SystemInfoUpdateApiKey(apiKey);
    }

    public override string GetPlatformId()
    {
        return "01013501010000000000";
    }

    public override void RefreshPlayerSDKPlatformID(ValleTra.PlatformManager.DeviceType deviceType)
    {
    }

    protected override void RefreshAppVersionName()
    {
        // The derived names become YK.01.9.0, then 01.9.0, then 1.9.0. The same name is also
        // pushed to the native library.
        mAppVersionName = "YK.01.9.0(Viveport)";
        SystemInfoUpdateAppVersionName(mAppVersionName);
    }

    public override void CopyToClipboard(string text)
    {
        
    }

    public override string GetBossId()
    {
        return "YOUR_BOSS_ID";
    }

    public override bool IsSmallMemory()
    {
        return false;
    }

    public override void XcrashInvoke()
    {
    }

    public override void XcrashInvokeEnd()
    {
    }

    public override void XCrashSetLaunchStatisticSendSuccess(bool success)
    {
    }

    public override long GetFreeSpace()
    {
        // The native unsigned values are cast to long; anything above long.MaxValue would wrap to
        // negative.
        return (long)SystemInfoGetFreeSpace();
    }

    public override long GetTotalSpace()
    {
        return (long)SystemInfoGetTotalSpace();
    }

    public override void OpenWifiSettings()
    {

    }

    public override void OpenBluetoothSettings()
    {
        
    }

    public override void OpenAppSettings()
    {
        
    }

    public override bool CheckSystemPermission(SystemPermission permision)
    {
        // Reports every permission as granted, and the request and settings methods below do
        // nothing.
        return true;
    }

    public override void OpenSystemPermissionSetting(SystemPermission permision)
    {
        
    }

    public override void RequestSystemPermission(SystemPermission permision)
    {
        
    }

    public override void InstallAppLocal(string uri)
    {

    }
    public override bool IsAppInstalled(string uri)
    {
        return false;
    }
    public override void DownloadApp(string uri)
    {

    }
    public override void OpenApp(string uri)
    {

    }

    protected override void RefreshZenlelio()
    {
        // Identity and fingerprint values stay empty on this platform.
        mZenlelio = string.Empty;
    }

    protected override void RefreshQyidv2()
    {
        mQyidv2 = string.Empty;
    }

    protected override void RefreshFingerPrint()
    {
        mFingerPrint = string.Empty;
    }
}
