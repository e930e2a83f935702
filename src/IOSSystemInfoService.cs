/*
 * Backs the shared system-info service on iOS by calling native functions linked into the app and
 * caching their results in the inherited fields. Most string values follow one pattern: a Refresh
 * method passes an StString to a native getter, which fills in a pointer, and StringUtil.GetString
 * turns that pointer into the managed string stored in the field. Volume changes arrive as
 * messages under a fixed key once a receiver is registered and native notification is switched on.
 * Saving a photo is asynchronous: the caller's callback is parked in a static field until native
 * code calls back into the static OnPhotoSaved.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using ValleTra;

public class IOSSystemInfoService : SystemInfoService
{
    /// <summary>
    /// Message key that RegisterVolumeChangeListener and UnregisterVolumeChangeListener both use,
    /// so receivers are added and removed under the same name.
    /// </summary>
    protected const string NativeMessageKeyVolume = "MessageKeyVolumeChanged";

    /// <summary>
    /// One-field wrapper that the native getters fill through an out parameter; only its pointer is
    /// read, and it is passed to StringUtil.GetString.
    /// </summary>
    private struct StString
    {
        public IntPtr str;
    }

    public delegate void OnPhotoSaveDelegate(bool saved);

    /// <summary>
    /// Kept as an instance field so the delegate object handed to native code in SavePhotoToAlbum
    /// stays reachable for as long as this service is.
    /// </summary>
    private OnPhotoSaveDelegate mOnPhotoSaveDelegate;

    /// <summary>
    /// Static and shared by every instance, so each SavePhotoToAlbum call replaces it. If a second
    /// save starts before the first reports back, both results go to the newer callback.
    /// </summary>
    protected static Action<bool> OnPhotoSaveCallback;

    public IOSSystemInfoService()
    {
        // Built once here and reused for every save, rather than creating a new delegate per call.
        this.mOnPhotoSaveDelegate = OnPhotoSaved;
    }

    /// <summary>
    /// "__Internal" binds to native symbols linked into the iOS app itself, not to a separately
    /// loaded library.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "GetNetworkType")]
    private static extern void GetNetworkType(out StString networkType);

    [DllImport("__Internal", EntryPoint = "GetQyid")]
    private static extern void GetQyid(out StString qyid);

    [DllImport("__Internal", EntryPoint = "GetQyidv2")]
    private static extern void GetQyidv2(out StString qyidv2);

    [DllImport("__Internal", EntryPoint = "GetMacAddress")]
    private static extern void GetMacAddress(out StString macAddress);

    [DllImport("__Internal", EntryPoint = "GetDeviceID")]
    private static extern void GetDeviceID(out StString deviceId);

    [DllImport("__Internal", EntryPoint = "GetMobileDeviceId")]
    private static extern void GetMobileDeviceId(out StString mobileDeviceId);

    [DllImport("__Internal", EntryPoint = "GetDeviceModel")]
    private static extern void GetDeviceModel(out StString deviceModel);

    [DllImport("__Internal", EntryPoint = "GetOSInfo")]
    private static extern void GetOSInfo(out StString osInfo);

    [DllImport("__Internal", EntryPoint = "GetBrand")]
    private static extern void GetBrand(out StString brand);

    [DllImport("__Internal", EntryPoint = "GetOSVersion")]
    private static extern void GetOSVersion(out StString osVersion);

    [DllImport("__Internal", EntryPoint = "cStringRelease")]
    private static extern void cStringRelease(IntPtr str);

    [DllImport("__Internal", EntryPoint = "GetStatisticGUID")]
    private static extern void GetStatisticGUID(out StString statisticGUID);

    [DllImport("__Internal", EntryPoint = "GetIsFirstLaunch")]
    private static extern int GetIsFirstLaunch();
    
    [DllImport("__Internal", EntryPoint = "GetReleaseChannel")]
    private static extern void GetReleaseChannel(out StString releaseChannel);

    [DllImport("__Internal", EntryPoint = "GetSystemVolume")]
    private static extern float GetSystemVolume();

    [DllImport("__Internal", EntryPoint = "SetSystemVolume")]
    private static extern void SetSystemVolume(float volume);

    [DllImport("__Internal", EntryPoint = "EnableNotifyVolumeChanged")]
    private static extern void EnableNotifyVolumeChanged(int isNotifyVolumeChanged);

    [DllImport("__Internal", EntryPoint = "UpdateApiKey")]
    private static extern void UpdateApiKey(string apiKey);

    [DllImport("__Internal", EntryPoint = "GetContinueStartupDays")]
    private static extern int GetContinueStartupDays();

    [DllImport("__Internal", EntryPoint = "GetAppVersion")]
    private static extern void GetAppVersion(out StString appVersion, out StString appVersionWithoutSuffix, out StString appVersionWithoutPrefixSuffix, out StString appVersionWithoutPrefixSuffixZero);

    [DllImport("__Internal", EntryPoint = "CopyToPasteboard")]
    private static extern void CopyToPasteboard(string text);
    
    [DllImport("__Internal", EntryPoint = "GetBossId")]
    private static extern void GetBossId(out StString bossId);

    [DllImport("__Internal", EntryPoint = "XCrashSetLaunchStatisticSendSuccess")]
    public static extern void XCrashSetLaunchStatisticSendSuccess(int success);

    [DllImport("__Internal", EntryPoint = "GetLocalStoragePath")]
    private static extern void GetLocalStoragePath(out StString localStoragePath);

    [DllImport("__Internal", EntryPoint = "GetLocalStoragePathByModule")]
    private static extern void GetLocalStoragePathByModule(int module, out StString localStoragePath);
    
    [DllImport("__Internal", EntryPoint = "GetFreeDiskspace")]
    private static extern long GetFreeDiskspace();
    
    [DllImport("__Internal", EntryPoint = "GetTotalDiskspace")]
    private static extern long GetTotalDiskspace();

    [DllImport("__Internal", EntryPoint = "OpenSetting")]
    private static extern void OpenSetting(int type);
    
    [DllImport("__Internal", EntryPoint = "OpenEvaluation")]
    private static extern void OpenEvaluation();
    
    [DllImport("__Internal", EntryPoint = "isAppInstalled")]
    private static extern int isAppInstalled(string urlScheme);
    
    [DllImport("__Internal", EntryPoint = "goToAppStoreWithURL")]
    private static extern void goToAppStoreWithURL(string appStoreUrl);
    
    [DllImport("__Internal", EntryPoint = "openInstalledApp")]
    private static extern void openInstalledApp(string urlScheme);

    [DllImport("__Internal", EntryPoint = "joinQQGroup")]
    private static extern int joinQQGroup(string qqNum, string key);

    /// <summary>
    /// The length is passed separately from the array, and the callback is marshaled as a function
    /// pointer that native code invokes when the save completes.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "SavePhotoToiOSAlbum")]
    public static extern void SavePhotoToiOSAlbum(byte[] bytes, long length,
        [MarshalAs(UnmanagedType.FunctionPtr)] OnPhotoSaveDelegate callback);

    [DllImport("__Internal", EntryPoint = "JumpToWeChatScan")]
    public static extern bool JumpToWeChatScan();

    /// <summary>
    /// 检查相册权限
    /// </summary>
    [DllImport("__Internal", EntryPoint = "CheckPhotoAuthorization")]
    public static extern bool CheckPhotoAuthorization();

    [DllImport("__Internal", EntryPoint = "CheckMicAuthorization")]
    public static extern bool CheckMicAuthorization();

    /// <summary>
    /// 请求获取相册权限
    /// </summary>
    [DllImport("__Internal", EntryPoint = "RequestPhotoAuthorization")]
    public static extern void RequestPhotoAuthorization();

    [DllImport("__Internal", EntryPoint = "RequestMicAuthorization")]
    public static extern void RequestMicAuthorization();

    /// <summary>
    /// Lazy cache for GetLocalStoragePath; an empty value means "not fetched yet".
    /// </summary>
    private string mLocalStoragePath = string.Empty;

    /// <summary>
    /// Only a carrier-data connection asks native code for a network type; a local-area connection
    /// is reported as the literal "WIFI" without a native call.
    /// </summary>
    protected override void RefreshNetworkInfo()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                mNetworkInfo = "WIFI";
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                StString networkType = new StString();
                GetNetworkType(out networkType);
                mNetworkInfo = ValleTra.StringUtil.GetString(networkType.str);
                break;

            // Not reachable and any unlisted reachability value both leave the info empty.
            case NetworkReachability.NotReachable:
            default:
                mNetworkInfo = string.Empty;
                break;
        }
    }

    protected override void RefreshZenlelio()
    {
        // Same pattern as the other string refreshes: native fills the pointer,
        // StringUtil.GetString converts it, and the result replaces the cached field.
        StString qyid = new StString();
        GetQyid(out qyid);
        mZenlelio = ValleTra.StringUtil.GetString(qyid.str);
    }

    protected override void RefreshQyidv2()
    {
        StString qyidv2 = new StString();
        GetQyidv2(out qyidv2);
        mQyidv2 = ValleTra.StringUtil.GetString(qyidv2.str);
    }

    /// <summary>
    /// Left empty, so the inherited fingerprint field is never updated by this class.
    /// </summary>
    protected override void RefreshFingerPrint() { }

    protected override void RefreshMacAddress()
    {
        StString macAddress = new StString();
        GetMacAddress(out macAddress);
        mMacAddress = ValleTra.StringUtil.GetString(macAddress.str);
    }

    protected override void RefreshDeviceId()
    {
        StString deviceId = new StString();
        GetDeviceID(out deviceId);
        mDeviceId = ValleTra.StringUtil.GetString(deviceId.str);
    }

    protected override void RefreshMobileDeviceId()
    {
        StString mobileDeviceId = new StString();
        GetMobileDeviceId(out mobileDeviceId);
        mMobileDeviceId = ValleTra.StringUtil.GetString(mobileDeviceId.str);
    }

    protected override void RefreshDeviceModel()
    {
        StString deviceModel = new StString();
        GetDeviceModel(out deviceModel);
        mDeviceModel = ValleTra.StringUtil.GetString(deviceModel.str);
    }

    protected override void RefreshOSInfo()
    {
        StString osInfo = new StString();
        GetOSInfo(out osInfo);
        mOSInfo = ValleTra.StringUtil.GetString(osInfo.str);
    }

    protected override void RefreshBrand()
    {
        StString brand = new StString();
        GetBrand(out brand);
        mBrand = ValleTra.StringUtil.GetString(brand.str);
    }

    protected override void RefreshOSVersion()
    {
        StString osVersion = new StString();
        GetOSVersion(out osVersion);
        mOSVersion = ValleTra.StringUtil.GetString(osVersion.str);
    }

    protected override void RefreshStatisticGUID()
    {
        StString statisticGUID = new StString();
        GetStatisticGUID(out statisticGUID);
        mStatisticGUID = ValleTra.StringUtil.GetString(statisticGUID.str);
    }

    protected override void RefreshFirstLaunch()
    {
        // Native reports an int; any nonzero value counts as a first launch, for example 1 → true
        // and 0 → false.
        mIsFirstLaunch = (GetIsFirstLaunch() != 0);
    }
    protected override void RefreshReleaseChannel()
    {
        StString releaseChannel = new StString();
        GetReleaseChannel(out releaseChannel);
        mReleaseChannel = ValleTra.StringUtil.GetString(releaseChannel.str);
    }
    
    /// <summary>
    /// Both volume methods pass straight through to native, with no range check or caching on the
    /// managed side.
    /// </summary>
    public override void SetVolume(float volume)
    {
        SetSystemVolume(volume);
    }

    public override float GetVolume()
    {
        return GetSystemVolume();
    }

    public override void RegisterVolumeChangeListener()
    {
        // The receiver is registered before native notifications are enabled, so no volume message
        // is sent while nothing is listening for it.
        VRServiceManager.GetMessageService().RegisterMessageReceiver(IOSSystemInfoService.NativeMessageKeyVolume, OnVolumeChanged);
        EnableNotifyVolumeChanged(1);
    }

    public override void UnregisterVolumeChangeListener()
    {
        // Reverse order of registration: notifications are turned off first, then the receiver is
        // removed.
        EnableNotifyVolumeChanged(0);
        VRServiceManager.GetMessageService().UnregisterMessageReceiver(IOSSystemInfoService.NativeMessageKeyVolume, OnVolumeChanged);
    }

    public override void RefreshUUID(string uuid)
    {

    }

    public override void RefreshApiKey(string apiKey)
    {
        UpdateApiKey(apiKey);
    }

    public override string GetPlatformId()
    {
        return "YOUR_PLATFORM_ID";
    }

    public override void RefreshPlayerSDKPlatformID(PlatformManager.DeviceType deviceType)
    {
    }

    /// <summary>
    /// Not cached here; each call asks native code again.
    /// </summary>
    protected override int RefreshContinueStartupDays()
    {
        return GetContinueStartupDays();
    }

    /// <summary>
    /// One native call fills all four version strings at once, which is why the three narrower
    /// refresh methods below are empty. Those three fields only change when this method runs.
    /// </summary>
    protected override void RefreshAppVersionName()
    {
        StString appVersion = new StString();
        StString appVersionWithoutSuffix = new StString();
        StString appVersionWithoutPrefixSuffix = new StString();
        StString appVersionWithoutPrefixSuffixZero = new StString();
        GetAppVersion(out appVersion, out appVersionWithoutSuffix,
            out appVersionWithoutPrefixSuffix, out appVersionWithoutPrefixSuffixZero);
        mAppVersionName = ValleTra.StringUtil.GetString(appVersion.str);
        mAppVersionNameWithoutSuffix = ValleTra.StringUtil.GetString(appVersionWithoutSuffix.str);
        mAppVersionNameWithoutPrefixSuffix = ValleTra.StringUtil.GetString(appVersionWithoutPrefixSuffix.str);
        mAppVersionNameWithoutPrefixSuffixZero = ValleTra.StringUtil.GetString(appVersionWithoutPrefixSuffixZero.str);
    }

    protected override void RefreshAppVersionNameWithoutSuffix(){}

    protected override void RefreshAppVersionNameWithoutPrefixSuffix() { }

    protected override void RefreshAppVersionNameWithoutPrefixSuffixZero(){}

    public override void CopyToClipboard(string text)
    {
        // Text that StringUtil.IsEmpty reports as empty is never sent to the native pasteboard
        // call.
        if (!StringUtil.IsEmpty(text))
        {
            CopyToPasteboard(text);
        }
    }

    /// <summary>
    /// Returns the value that RefreshBossId last stored; it does not query native code itself.
    /// </summary>
    public override string GetBossId()
    {
        return this.mBossId;
    }

    protected override void RefreshBossId()
    {
        StString bossId = new StString();
        GetBossId(out bossId);
        mBossId = ValleTra.StringUtil.GetString(bossId.str);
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

    /// <summary>
    /// Calls the int overload of the native function declared above, with true sent as 1 and false
    /// as 0.
    /// </summary>
    public override void XCrashSetLaunchStatisticSendSuccess(bool success)
    {
        XCrashSetLaunchStatisticSendSuccess((success) ? 1 : 0);
    }

    protected override void CreateLocalStorageFolderIfNeeded()
    {

    }

    public override string GetLocalStoragePath()
    {
        // Native code is queried only while the cache is empty. If native returns an empty path,
        // the cache stays empty and the next call queries again.
        if (StringUtil.IsEmpty(this.mLocalStoragePath))
        {
            StString localStoragePath = new StString();
            GetLocalStoragePath(out localStoragePath);
            this.mLocalStoragePath = ValleTra.StringUtil.GetString(localStoragePath.str);
        }
        return this.mLocalStoragePath;
    }

    /// <summary>
    /// Not cached, unlike GetLocalStoragePath. The enum is cast to its integer value, so the
    /// LocalStorageType numbering must match what the native side expects.
    /// </summary>
    public override string GetLocalStoragePathByModuleType(LocalStorageType type)
    {
        StString localStoragePath = new StString();
        GetLocalStoragePathByModule((int)type, out localStoragePath);
        return ValleTra.StringUtil.GetString(localStoragePath.str);
    }

    public override long GetFreeSpace()
    {
        return GetFreeDiskspace();
    }

    public override long GetTotalSpace()
    {
        return GetTotalDiskspace();
    }
    
    /// <summary>
    /// OpenSetting codes used in this class: 0 for the app's own settings page, 1 for Wi-Fi, 2 for
    /// Bluetooth, and 3 for the album permission.
    /// </summary>
    public override void OpenWifiSettings()
    {
        OpenSetting(1);
    }

    public override void OpenBluetoothSettings()
    {
        OpenSetting(2);
    }

    public override void OpenAppSettings()
    {
        OpenSetting(0);
    }

    public override void InstallAppLocal(string uri)
    {
    }

    /// <summary>
    /// Goes through the virtual IsAppInstalled, OpenApp and DownloadApp with fixed arguments, so
    /// these three helpers behave however those overrides do.
    /// </summary>
    public bool IsLanlarioInstalled()
    {
        return IsAppInstalled("lanlario://");
    }

    public void DownloadLanlario()
    {
        DownloadApp("itms-apps://itunes.apple.com/cn/app/qi-xiu-zhi-bo-ai-qi-yi-guan/id1107908708?mt=8");
    }

    public void OpenLanlario()
    {
        OpenApp("lanlario://");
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

    public override bool JoinQQGroup(string qqNum, string key)
    {
        // Only the number is logged; the key is not.
        DordatorLog.LogKeyInfo("JoinQQGroup qqNum = " + qqNum);
        // Returns false without any native call if either argument is null or empty.
        if (string.IsNullOrEmpty(qqNum) || string.IsNullOrEmpty(key))
        {
            return false;
        }
        // Convert.ToBoolean maps the native int so that any nonzero result is true and 0 is false.
        return Convert.ToBoolean(joinQQGroup(qqNum, key));
    }

    public override void OpenEvaluationPage()
    {
        OpenEvaluation();
    }

    public override bool JumpWeChatApp()
    {
        return IOSSystemInfoService.JumpToWeChatScan();
    }

    public override void SavePhotoToAlbum(byte[] photoByte, Action<bool> onSavePhotoCallback)
    {
        // The callback has to be stored before the native call, because OnPhotoSaved reads it from
        // this static field when native code reports back.
        IOSSystemInfoService.OnPhotoSaveCallback = onSavePhotoCallback;
        // The length is taken from the array, so a null array throws here before native code is
        // reached.
        IOSSystemInfoService.SavePhotoToiOSAlbum(photoByte, photoByte.Length, mOnPhotoSaveDelegate);
    }

    /// <summary>
    /// Only Microphone and Album are checked; every other permission reports false.
    /// </summary>
    public override bool CheckSystemPermission(SystemPermission permision)
    {
        if(permision == SystemPermission.Microphone)
        {
            return CheckMicAuthorization();
        }
        else if(permision == SystemPermission.Album)
        {
            return CheckPhotoAuthorization();
        }
        return false;
    }

    public override void OpenSystemPermissionSetting(SystemPermission permision)
    {
        // These are separate ifs rather than else-if, but the two values are compared against
        // different enum members, so at most one branch runs. Microphone opens code 0, the same
        // page OpenAppSettings opens.
        if (permision == SystemPermission.Album)
        {
            OpenSetting(3);

        }
        if(permision == SystemPermission.Microphone)
        {
            OpenSetting(0);
        }
    }

    /// <summary>
    /// Permissions other than Album and Microphone are ignored, with no request made.
    /// </summary>
    public override void RequestSystemPermission(SystemPermission permision)
    {
        if (permision == SystemPermission.Album)
        {
            IOSSystemInfoService.RequestPhotoAuthorization();
        }
        if (permision == SystemPermission.Microphone)
        {
            IOSSystemInfoService.RequestMicAuthorization();
        }
    }

    /// <summary>
    /// The attribute and the static signature allow native code to call this method directly when
    /// the app is compiled ahead of time.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(IOSSystemInfoService.OnPhotoSaveDelegate))]
    public static void OnPhotoSaved(bool saved)
    {
        // With no callback stored, the result is dropped and nothing is logged. The callback is
        // not cleared afterwards, so it stays set until the next SavePhotoToAlbum replaces it.
        if(IOSSystemInfoService.OnPhotoSaveCallback != null)
        {
            DordatorLog.LogKeyInfo("OnPhotoSaved:" + saved);
            IOSSystemInfoService.OnPhotoSaveCallback(saved);
        }
    }

    /// <summary>
    /// A fixed value, not queried from native code.
    /// </summary>
    public override float GetKeyboardHeight()
    {
        return 1f;
    }
}
