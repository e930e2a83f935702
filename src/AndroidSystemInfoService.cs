using System.IO;
using UnityEngine;
using ValleTra;

/// <summary>
/// Android implementation of the system info service over the Java system info service: the
/// device values are the Java side's answers, empty where it gives none; the version name falls
/// back to the engine's and the disk space to the data folder's drive.
/// </summary>
public class AndroidSystemInfoService : SystemInfoService
{
    protected const string NativeMessageKeyVolume = "MessageKeyVolumeChanged";

    /// <summary>
    /// This is null when the Java side gives no service, and then every call falls back.
    /// </summary>
    private AndroidJavaObject mJavaService;
    private float mVolume = 1f;

    public AndroidSystemInfoService()
    {
        // The class handle is disposed here, while the service object is kept for all later calls.
        using (AndroidJavaClass serviceManager = new AndroidJavaClass("com.dordator.vr.service.VRServiceManager"))
        {
            mJavaService = serviceManager.CallStatic<AndroidJavaObject>("getSystemInfoService");
        }
    }

    private void CallJava(string method, params object[] args)
    {
        if (mJavaService != null)
        {
            mJavaService.Call(method, args);
        }
    }

    /// <summary>
    /// The fallback applies only without a Java service. A null answer from Java passes through
    /// unchanged.
    /// </summary>
    private T QueryJava<T>(string method, T fallback, params object[] args)
    {
        return mJavaService != null ? mJavaService.Call<T>(method, args) : fallback;
    }

    private string QueryJavaString(string method)
    {
        // Missing answers come back as empty strings, never null.
        return QueryJava<string>(method, null) ?? string.Empty;
    }

    private static DriveInfo GetDataDrive()
    {
        // CreateDirectory makes sure the data folder exists and yields its full path for the drive
        // lookup.
        return new DriveInfo(Directory.CreateDirectory(Application.persistentDataPath).FullName);
    }

    public string GetUUID()
    {
        return QueryJavaString("getUUID");
    }

    public string GetChannelName()
    {
        return QueryJavaString("getChannelName");
    }

    protected override void RefreshNetworkInfo()
    {
        mNetworkInfo = QueryJavaString("getNetworkType");
    }

    protected override void RefreshZenlelio()
    {
        mZenlelio = QueryJavaString("getZenlelio");
    }

    protected override void RefreshQyidv2()
    {
        mQyidv2 = QueryJavaString("getQyidv2");
    }

    protected override void RefreshFingerPrint()
    {
        mFingerPrint = QueryJavaString("getFingerPrint");
    }

    protected override void RefreshMacAddress()
    {
        mMacAddress = QueryJavaString("getMacAddress");
    }

    protected override void RefreshDeviceId()
    {
        mDeviceId = QueryJavaString("getDeviceId");
    }

    protected override void RefreshMobileDeviceId()
    {
        mMobileDeviceId = QueryJavaString("getMobileDeviceId");
    }

    protected override void RefreshBrand()
    {
        mBrand = QueryJavaString("getBrand");
    }

    protected override void RefreshOSVersion()
    {
        mOSVersion = QueryJavaString("getOSVersion");
    }

    protected override void RefreshAppVersionName()
    {
        mAppVersionName = QueryJava<string>("getAppVersionName", null) ?? Application.version;
    }

    public override void SetVolume(float volume)
    {
        // The value is kept so that GetVolume answers with the last one set when there is no Java
        // service.
        mVolume = volume;
        CallJava("setVolume", volume);
    }

    public override float GetVolume()
    {
        return QueryJava("getVolume", mVolume);
    }

    public override void RegisterVolumeChangeListener()
    {
        // The receiver is registered before notifications are enabled, and unregistering runs in
        // reverse order, so no change message arrives unheard.
        VRServiceManager.GetMessageService().RegisterMessageReceiver(NativeMessageKeyVolume, OnVolumeChanged);
        CallJava("enableNotifyVolumeChanged", true);
    }

    public override void UnregisterVolumeChangeListener()
    {
        CallJava("enableNotifyVolumeChanged", false);
        VRServiceManager.GetMessageService().UnregisterMessageReceiver(NativeMessageKeyVolume, OnVolumeChanged);
    }

    public override void RefreshUUID(string uuid)
    {
        CallJava("updateUUID", uuid);
    }

    public override void RefreshApiKey(string apiKey)
    {
        CallJava("updateApiKey", apiKey);
    }

    public override string GetPlatformId()
    {
        return QueryJavaString("getPlatformId");
    }

    public override void RefreshPlayerSDKPlatformID(PlatformManager.DeviceType deviceType)
    {
        // The device type is passed as its int value, so the Java side depends on the enum's
        // numbering.
        CallJava("setPlayerSDKPlatformID", (int)deviceType);
    }

    public override void CopyToClipboard(string text)
    {
        CallJava("copyToClipboard", text);
    }

    public override string GetBossId()
    {
        return QueryJavaString("getBossId");
    }

    public override bool IsSmallMemory()
    {
        return QueryJava("isSmallMemory", false);
    }

    public override void XcrashInvoke()
    {
        CallJava("xcrashInvoke");
    }

    public override void XcrashInvokeEnd()
    {
        CallJava("xcrashInvokeEnd");
    }

    public override void XCrashSetLaunchStatisticSendSuccess(bool success)
    {
        CallJava("xcrashSetLaunchStatisticSendSuccess", success);
    }

    public override long GetFreeSpace()
    {
        // Zero or a negative answer counts as unknown, and the data folder's drive answers
        // instead.
        long space = mJavaService != null ? mJavaService.Call<long>("getFreeSpace") : 0;
        return space > 0 ? space : GetDataDrive().AvailableFreeSpace;
    }

    public override long GetTotalSpace()
    {
        long space = mJavaService != null ? mJavaService.Call<long>("getTotalSpace") : 0;
        return space > 0 ? space : GetDataDrive().TotalSize;
    }

    public override void OpenWifiSettings()
    {
        CallJava("openWifiSettings");
    }

    public override void OpenBluetoothSettings()
    {
        CallJava("openBluetoothSettings");
    }

    public override void OpenAppSettings()
    {
        CallJava("openAppSettings");
    }

    public override void InstallAppLocal(string uri)
    {
        CallJava("installAppLocal", uri);
    }

    public override bool IsAppInstalled(string uri)
    {
        return QueryJava("isAppInstalled", false, uri);
    }

    public override void DownloadApp(string uri)
    {
        CallJava("downloadApp", uri);
    }

    public override void OpenApp(string uri)
    {
        CallJava("openApp", uri);
    }

    public override bool CheckSystemPermission(SystemPermission permision)
    {
        // Without a Java service, every permission counts as granted.
        return QueryJava("checkSystemPermission", true, (int)permision);
    }

    public override void OpenSystemPermissionSetting(SystemPermission permision)
    {
        CallJava("openSystemPermissionSetting", (int)permision);
    }

    public override void RequestSystemPermission(SystemPermission permision)
    {
        CallJava("requestSystemPermission", (int)permision);
    }
}
