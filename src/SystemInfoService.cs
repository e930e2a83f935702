/*
 * Collects device, network, version, identity and ad values for one platform and keeps them in
 * cached fields. Initialize fills these fields by calling a chain of Refresh methods that
 * subclasses implement, then hooks resume, pause and quit events and creates the local storage
 * subfolders. Read-only properties return whatever the last Refresh wrote. OnApplicationStart is
 * called on its own: it rolls the statistic GUID, records first launch and the count of
 * consecutive startup days, and starts the session timer that pause and quit report. The three
 * derived version strings are built in order from the raw version name and are rebuilt whenever
 * one is empty.
 */
using ValleTra;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using LitJson;

public abstract class SystemInfoService : VRService
{
    /// <summary>
    /// Values serve as int keys in mLocalStorageSubFolderDict, so each member maps to one subfolder
    /// name under the local storage root.
    /// </summary>
    public enum LocalStorageType
    {
        Resources = 1,
        Data = 2,
        Log = 3,
        Others = 4,
    }

    /// <summary>
    /// Passed to the abstract permission methods; what each value checks or opens is decided by the
    /// platform subclass.
    /// </summary>
    public enum SystemPermission
    {
        Microphone = 0,
        Album = 1,
        Location = 2,
        Storage = 3,
        Phone = 4
    }

    /// <summary>
    /// Message keys for network and phone call notifications; no code in this class sends them.
    /// </summary>
    public const string MessageKeyNetwork = "SystemInfoService_MessageKeyNetwork";
    public const string MessageKeyPhoneCall = "SystemInfoService_MessageKeyPhoneCall";

    /// <summary>
    /// Session timer created on start and on resume. Pause and quit report its duration and send
    /// nothing while it is still null.
    /// </summary>
    private StatisticService.StatisticTimer mStatisticTimer = null;
    /// <summary>
    /// Cleared the first time OnApplicationStart runs outside the Cardboard Android plugin; that is
    /// also the only place it is read.
    /// </summary>
    private bool mIsFirstLaunchApp = true;
    //=================================
    // Network
    //=================================
    protected string mNetworkInfo = string.Empty;
    //=================================
    // Finger Print
    //=================================
    protected string mFingerPrint = string.Empty;
    //=================================
    // Device Info
    //=================================
    protected string mMacAddress = string.Empty;
    protected string mDeviceId = string.Empty;
    protected string mMobileDeviceId = string.Empty;
    /// <summary>
    /// Seeded from Unity when the object is built and read again by RefreshDeviceModel during
    /// Initialize.
    /// </summary>
    protected string mDeviceModel = UnityEngine.SystemInfo.deviceModel;
    protected string mOSInfo = UnityEngine.SystemInfo.operatingSystem;
    protected string mBrand = string.Empty;
    protected string mOSVersion = string.Empty;
    //=================================
    // Statistics
    //=================================
    protected string mStatisticGUID = Guid.NewGuid().ToString();
    /// <summary>
    /// Set by RefreshFirstLaunch from the HasLaunched player pref; stays false until
    /// OnApplicationStart runs.
    /// </summary>
    protected bool mIsFirstLaunch = false;
    /// <summary>
    /// Kept only until Initialize calls RefreshReleaseChannel, which overwrites it with the channel
    /// name from Util.
    /// </summary>
    protected string mReleaseChannel = "Official";
    //=================================
    // Volume
    //=================================
    public const string MessageKeyVolume = "SystemInfoService_MessageKeyVolume";
    /// <summary>
    /// PlayerPrefs key for the SDK volume that SetSDKVolume writes and GetSDKVolume reads.
    /// </summary>
    public const string CacheKey_SDKVolume = "CacheKey_SDKVolume";
    public const string MessageKeySDKVolume = "SystemInfoService_MessageKeySDKVolume";
    
    //=================================
    // Continue Startup Days
    //=================================
    private static int mContinueDays = 1;
    /// <summary>
    /// PlayerPrefs keys for the consecutive-day counter and the last startup date, which is stored
    /// as year,month,day without zero padding.
    /// </summary>
    private const string PrefKeyContinueStartupDays = "PrefKeyContinueStartupDays";
    private const string PrefKeyLastStartupDate = "PrefKeyLastStartupDate";
    //=================================
    // App Version Name
    //=================================
    // VR
    protected string mAppVersionName = string.Empty;
    // m3u8
    protected string mAppVersionNameWithoutSuffix = string.Empty;
    // hds
    protected string mAppVersionNameWithoutPrefixSuffix = string.Empty;
    /// <summary>
    /// Each derived version field doubles as an empty-string cache. Its property calls the matching
    /// Refresh while the field is empty, so a name that derives to empty is recomputed on every
    /// read.
    /// </summary>
    protected string mAppVersionNameWithoutPrefixSuffixZero = string.Empty;
    //=================================
    // BOSS
    //=================================
    protected string mBossId = string.Empty;
    //=================================
    // local folder
    //=================================
    private Dictionary<int, string> mLocalStorageSubFolderDict = new Dictionary<int, string>
    {
        {(int)LocalStorageType.Resources, "Resources"},
        {(int)LocalStorageType.Data, "Data"},
        {(int)LocalStorageType.Log, "Log"},
        {(int)LocalStorageType.Others, "Others"}
    };
    //=================================
    // video ai classify
    //=================================
    protected string mVideoClassifySoPath = string.Empty;
    //=================================
    // ad flavor
    //=================================
    protected string mAdPlt = string.Empty;

    /// <summary>
    /// Returned by GetAdPlt and GetAdCrid; the base RefreshAdParams leaves both empty, so only an
    /// override fills them.
    /// </summary>
    protected string mAdCrid = string.Empty;
    //===============================================================
    //                  Factory
    //===============================================================
    static public SystemInfoService Create()
    {
        // Returns the Android subclass whatever platform is running; the Windows subclass has to
        // be constructed directly.
        return new AndroidSystemInfoService();
    }
    //===============================================================
    //                  VRService Implementation
    //===============================================================
    override public int Initialize(object param)
    {
        // Order matters here. The device id refresh runs before RefreshMobileDeviceId, which the
        // Windows subclass builds from mDeviceId. RefreshAppVersionName runs before the derived
        // version refreshes that read it.
        RefreshMacAddress();
        RefreshDeviceId();
        RefreshNetworkInfo();
        RefreshReleaseChannel();
        RefreshAppVersionName();
        // Each derived refresh reads the previous result through its property, so these three
        // calls must keep this order.
        RefreshAppVersionNameWithoutSuffix();
        RefreshAppVersionNameWithoutPrefixSuffix();
        RefreshAppVersionNameWithoutPrefixSuffixZero();
        RefreshMobileDeviceId();
        RefreshDeviceModel();
        RefreshOSInfo();
        RefreshOSVersion();
        RefreshBrand();
        // The UUID comes from Util.GetUUID fed with the VR API decrypt key and is handed to the
        // subclass before the identity and fingerprint refreshes run.
        RefreshUUID(Util.GetUUID(VrApi.GetVrApi().GetDecrypKey()));        
        RefreshZenlelio();
        RefreshQyidv2();        
        RefreshFingerPrint();
        // Hands the device type from PlatformManager to the subclass, which may ignore it.
        RefreshPlayerSDKPlatformID(PlatformManager.GetDeviceType());
        RefreshBossId();
        RefreshVideoClassifySoPath();
        RefreshAdParams();

        // Registers the resume, pause and quit handlers with the game object service under event
        // ids 2, 1 and 3.
        VRServiceManager.GetGameObjectService().RegisterEventAction(2, OnApplicationResume, null, true);
        VRServiceManager.GetGameObjectService().RegisterEventAction(1, OnApplicationPause, null, true);
        VRServiceManager.GetGameObjectService().RegisterEventAction(3, OnApplicationQuit, null, true);
        // Runs after all refreshes and builds paths from GetLocalStoragePath, so the entry
        // controller's cache path must already be set.
        CreateLocalStorageFolderIfNeeded();
        mIsInitialized = true;
        return 0;
    }
    
    override public int Uninitialize()
    {
        // Only resets the initialized flag. Nothing registered or cached in Initialize is
        // released.
        mIsInitialized = false;
        return 0;
    }

    public void OnApplicationStart()
    {
        // Each call starts a new StatisticGUID and re-evaluates first launch. On the very first
        // run this also stores the HasLaunched flag.
        RefreshStatisticGUID();
        RefreshFirstLaunch();

        // Startup Statistic
        // 0. App
        if (!PlatformManager.CheckIfCardboardAndroidPlugin())
        {
            // App launch is reported only when not running as the Cardboard Android plugin.
            VRServiceManager.GetStatisticService().OnAppLaunch();
        }
        // 1. Event
        mContinueDays = RefreshContinueStartupDays();
        // The day count is kept in the static field so that OnApplicationResume can report the
        // same value later.
        VRServiceManager.GetStatisticService().OnEventStartup("Internal_EventAppStartupBegin", mContinueDays);

        // Starts timing the session that OnApplicationPause and OnApplicationQuit report.
        mStatisticTimer = new StatisticService.StatisticTimer();

        if (!PlatformManager.CheckIfCardboardAndroidPlugin() && mIsFirstLaunchApp)
        {
            mIsFirstLaunchApp = false;
        }
      
    }

    public void OnApplicationResume(object param)
    {
        // Reports a startup-end event with the day count cached at start, then restarts the timer,
        // so a later pause measures only the time since this resume.
        VRServiceManager.GetStatisticService().OnEventStartup("Internal_EventAppStartupEnd", mContinueDays);
        mStatisticTimer = new StatisticService.StatisticTimer();
    }

    public void OnApplicationPause(object param)
    {
        // Null until OnApplicationStart or a resume has run. The timer is not reset here, so a
        // quit with no resume after a pause measures from the same start.
        if (mStatisticTimer != null)
        {
            VRServiceManager.GetStatisticService().OnEventQuit("Internal_EventAppDuration", mStatisticTimer.GetDuration());
        }
    }

    public virtual void OnApplicationQuit(object param)
    {
        if (mStatisticTimer != null)
        {
            VRServiceManager.GetStatisticService().OnEventQuit("Internal_EventAppDuration", mStatisticTimer.GetDuration());
        }
    }
    //===============================================================
    //                  Network
    //===============================================================
    public string NetworkInfo { get { return mNetworkInfo; } }

    /// <summary>
    /// Implementations write mNetworkInfo, which NetworkInfo returns; within this class it is
    /// refreshed only by Initialize.
    /// </summary>
    protected abstract void RefreshNetworkInfo();

    public virtual NetworkReachability GetNetworkReachabilityStatus()
    {
        // Reads Unity's reachability live each call, unlike NetworkInfo, which holds the value
        // captured at the last refresh.
        return Application.internetReachability;
    }
    //===============================================================
    //                  Zenlelio
    //===============================================================
    protected string mZenlelio = string.Empty;
    protected string mQyidv2 = string.Empty;

    public string Zenlelio { get { return mZenlelio; } }

    public string Qyidv2 { get { return mQyidv2; } }

    protected abstract void RefreshZenlelio();

    protected abstract void RefreshQyidv2();
    //===============================================================
    //                  Finger Print
    //===============================================================
    virtual public string FingerPrint { get { return mFingerPrint; } }

    protected abstract void RefreshFingerPrint();
    //===============================================================
    //                  Device Info
    //===============================================================
    public string MacAddress { get { return mMacAddress; } }

    public string DeviceId { get { return mDeviceId; } }

    public string MobileDeviceId { get { return mMobileDeviceId; } }

    public string DeviceModel { get { return mDeviceModel; } }

    /// <summary>
    /// Virtual so a platform can supply its own model string instead of Unity's.
    /// </summary>
    virtual protected void RefreshDeviceModel()
    {
        mDeviceModel = UnityEngine.SystemInfo.deviceModel;
    }

    public string OSInfo { get { return mOSInfo; } }

    virtual protected void RefreshOSInfo()
    {
        mOSInfo = UnityEngine.SystemInfo.operatingSystem;
    }

    public string Brand { get { return mBrand; } }

    public string OSVersion { get { return mOSVersion; } }

    protected abstract void RefreshMacAddress();

    protected abstract void RefreshDeviceId();

    protected abstract void RefreshMobileDeviceId();

    protected abstract void RefreshBrand();

    protected abstract void RefreshOSVersion();
    //===============================================================
    //                  Statistics
    //===============================================================
    public string StatisticGUID { get { return mStatisticGUID; } }

    virtual protected void RefreshStatisticGUID()
    {
        mStatisticGUID = Guid.NewGuid().ToString();
    }

    public bool IsFirstLaunch { get { return mIsFirstLaunch; } }

    virtual protected void RefreshFirstLaunch()
    {
        const string HasLaunchedKey = "HasLaunched";
        // A missing key reads as 0, meaning first launch. The key is then set to 1, so every later
        // call reports false.
        int hasLaunched = PlayerPrefs.GetInt(HasLaunchedKey, 0);
        mIsFirstLaunch = (hasLaunched == 0);
        if (mIsFirstLaunch)
        {
            PlayerPrefs.SetInt(HasLaunchedKey, 1);
        }
    }

    public string ReleaseChannel { get { return mReleaseChannel; } }

    virtual protected void RefreshReleaseChannel()
    {
        mReleaseChannel = Util.GetChannelName();
    }

    //===============================================================
    //                  Callback
    //===============================================================
    protected void OnVolumeChanged(object msg)
    {
        // The payload must be a string holding a float. float.Parse uses the current culture and
        // throws on null or text it cannot parse.
        VRServiceManager.GetMessageService().SendMessage(MessageKeyVolume, float.Parse((string)msg));
    }

    protected void SetSDKVolume(float volume)
    {
        // Stores the value first, then sends MessageKeySDKVolume with no payload, so a listener
        // can only learn the new volume from the stored preference.
        PlayerPrefs.SetFloat(CacheKey_SDKVolume, volume);
        VRServiceManager.GetMessageService().SendMessage(MessageKeySDKVolume, null);
    }

    protected float GetSDKVolume()
    {
        // Returns 0.5 when no SDK volume has been stored yet.
        return PlayerPrefs.GetFloat(CacheKey_SDKVolume, 0.5f);
    }

    public abstract void SetVolume(float volume);

    public abstract float GetVolume();

    public abstract void RegisterVolumeChangeListener();

    public abstract void UnregisterVolumeChangeListener();

    /// <summary>
    /// Initialize calls this with the generated UUID; it is public so the value can be pushed again
    /// later.
    /// </summary>
    public abstract void RefreshUUID(string uuid);    

    public abstract void RefreshApiKey(string apiKey);

    public abstract string GetPlatformId();

    public abstract void RefreshPlayerSDKPlatformID(PlatformManager.DeviceType deviceType);

    virtual protected int RefreshContinueStartupDays()
    {
        // Starts from the stored count, default 1, and the stored last date, default 1970,1,1, so
        // a first run lands in the reset branch.
        int continueStartupDays = PlayerPrefs.GetInt(PrefKeyContinueStartupDays, 1);
        string lastStartupDateStr = PlayerPrefs.GetString(PrefKeyLastStartupDate, "1970,1,1");
        // The stored text is split on commas; int.Parse throws if it does not yield at least three
        // numeric parts.
        string[] splitedDate = lastStartupDateStr.Split(',');
        int year = int.Parse(splitedDate[0]);
        int month = int.Parse(splitedDate[1]);
        int day = int.Parse(splitedDate[2]);
        DateTime lastErrorDate = new DateTime(year, month, day);
        // Converts UTC to local time and truncates to midnight, so only calendar days are
        // compared.
        DateTime now = TimeZone.CurrentTimeZone.ToLocalTime(DateTime.UtcNow);
        DateTime today = new DateTime(now.Year, now.Month, now.Day);
        DordatorLog.Log("SystemInfoService.UpdateContinueStartupDays : " + lastErrorDate + ", " + today);
        
        // Trace: a last start two or more days before today resets the count to 1; a last start
        // exactly yesterday raises it, for example from 3 to 4; a stored date of today or later
        // leaves it unchanged.
        if (lastErrorDate < today.AddDays(-1))
        {
            continueStartupDays = 1;
        }
        else if (lastErrorDate == today.AddDays(-1))
        {
            continueStartupDays++;
        }
        
		PlayerPrefs.SetInt(PrefKeyContinueStartupDays, continueStartupDays);
        // Saves today's date, so a second launch on the same day neither raises nor resets the
        // count.
        PlayerPrefs.SetString(PrefKeyLastStartupDate, ""+now.Year+','+now.Month+','+now.Day);

        return continueStartupDays;

    }

    //===============================================================
    //                  App Version Name
    //===============================================================
    public string AppVersionName{ get { return mAppVersionName; } }

    public string AppVersionNameWithoutSuffix
    {
        get
        {
            if (string.IsNullOrEmpty(mAppVersionNameWithoutSuffix))
            {
                RefreshAppVersionNameWithoutSuffix();
            }
            return mAppVersionNameWithoutSuffix;
        }
    }

    virtual protected void RefreshAppVersionNameWithoutSuffix()
    {
        string originalVersionNmae = AppVersionName;
        string versionName = string.IsNullOrEmpty(originalVersionNmae) ? string.Empty : originalVersionNmae;
        int suffixIndex = versionName.IndexOf('(');
        versionName = suffixIndex != -1 ? versionName.Substring(0, suffixIndex) : versionName;

        mAppVersionNameWithoutSuffix = versionName;
    }

    public string AppVersionNameWithoutPrefixSuffix
    {
        get {
            if (string.IsNullOrEmpty(mAppVersionNameWithoutPrefixSuffix))
            {
                RefreshAppVersionNameWithoutPrefixSuffix();
            }
            return mAppVersionNameWithoutPrefixSuffix; 
        }
    }

    virtual protected void RefreshAppVersionNameWithoutPrefixSuffix()
    {
        // Reading AppVersionNameWithoutSuffix refills that value first if it is empty.
        string versionName = string.IsNullOrEmpty(AppVersionNameWithoutSuffix) ? string.Empty : AppVersionNameWithoutSuffix;
        string[] versions = versionName.Split('.');
        // Only a name with exactly four dot-separated parts loses its first part, so A.01.9.0
        // becomes 01.9.0. Any other number of parts keeps the name unchanged.
        if (versions != null && versions.Length == 4)
        {
            mAppVersionNameWithoutPrefixSuffix = versions[1] + '.' + versions[2] + '.' + versions[3];
        }
        else
        {
            mAppVersionNameWithoutPrefixSuffix = versionName;
        }
    }

    public string AppVersionNameWithoutPrefixSuffixZero
    {
        get
        {
            if (string.IsNullOrEmpty(mAppVersionNameWithoutPrefixSuffixZero))
            {
                RefreshAppVersionNameWithoutPrefixSuffixZero();
            }
            return mAppVersionNameWithoutPrefixSuffixZero;
        }
    }

    virtual protected void RefreshAppVersionNameWithoutPrefixSuffixZero()
    {
        string versionName = string.IsNullOrEmpty(AppVersionNameWithoutPrefixSuffix) ? string.Empty : AppVersionNameWithoutPrefixSuffix;
        string[] versions = versionName.Split('.');
        if (versions.Length >= 0)
        {
            StringBuilder newVersionName = new StringBuilder();

            for (int i = 0; i < versions.Length; ++i)
            {
                char[] characters = versions[i].ToCharArray();
                // A part of two or more characters that starts with '0' is replaced by its second
                // character, so 01.9.0 becomes 1.9.0. A single-character part such as 0 stays.
                if (characters.Length > 1 && characters[0] == '0')
                {
                    versions[i] = characters[1].ToString();
                }
                // Parts are joined again with dots, the first one without a leading separator.
                if (i == 0)
                {
                    newVersionName.Append(versions[i]);
                }
                else
                {
                    newVersionName.Append('.').Append(versions[i]);
                }
            }

            mAppVersionNameWithoutPrefixSuffixZero = newVersionName.ToString();
        }
        else
        {
            mAppVersionNameWithoutPrefixSuffixZero = versionName;
        }
    }

    public string GetAppVersionNameForTVApi()
    {
        // On the Cardboard Android plugin the shortened three-part name is sent; elsewhere the
        // full name with prefix and suffix.
        if (PlatformManager.CheckIfCardboardAndroidPlugin())
        {
            return AppVersionNameWithoutPrefixSuffix;
        }
        else
        {
            return AppVersionName; 
        }
    }

    protected abstract void RefreshAppVersionName();
    //===============================================================
    //                  Clipboard
    //===============================================================
    public abstract void CopyToClipboard(string text);
    public abstract string GetBossId();
    /// <summary>
    /// Does nothing here, leaving mBossId empty; GetBossId is a separate abstract method that each
    /// subclass answers itself.
    /// </summary>
    virtual protected void RefreshBossId()
    {
    }
    public abstract bool IsSmallMemory();
    public abstract void XcrashInvoke();
    public abstract void XcrashInvokeEnd();
    public abstract void XCrashSetLaunchStatisticSendSuccess(bool success);
    //===============================================================
    //                  SDCard
    //===============================================================
    public abstract long GetFreeSpace();
    public abstract long GetTotalSpace();
    //===============================================================
    //                  LocalFolder
    //===============================================================
    virtual protected void CreateLocalStorageFolderIfNeeded()
    {
        // Goes through the four storage types and creates any missing subfolder.
        // Directory.CreateDirectory also creates missing parent folders, so the root need not
        // exist beforehand.
        foreach (var kvPair in mLocalStorageSubFolderDict)
        {
            LocalStorageType type = (LocalStorageType)kvPair.Key;
            string localSubFolderPath = GetLocalStoragePathByModuleType(type);
            localSubFolderPath += Path.DirectorySeparatorChar;
            if (!Directory.Exists(localSubFolderPath))
            {
                DordatorLog.Log("Sys::createLocalStorageFolderIfNeeded create - " + localSubFolderPath);
                Directory.CreateDirectory(localSubFolderPath);
            }
        }
    }

    virtual public string GetLocalStoragePath()
    {
        // Every local storage path is rooted at the entry controller's cache path.
        return ScriptManager.GetInstance().EntryController.CachePath;
    }

    virtual public string GetLocalStoragePathByModuleType(LocalStorageType type)
    {
        // Throws KeyNotFoundException for a value missing from the dictionary, such as an int cast
        // to an unlisted type. Log yields the root, a platform separator, then Log.
        string subfolderName = mLocalStorageSubFolderDict[(int)type];
        string localPath = GetLocalStoragePath();
        localPath += Path.DirectorySeparatorChar;
        localPath += subfolderName;
        return localPath;
    }
    //===============================================================
    //                  WIFI
    //===============================================================
    public abstract void OpenWifiSettings();
    //===============================================================
    //                  Bluetooth
    //===============================================================  
    public abstract void OpenBluetoothSettings();
    //===============================================================
    //                  App
    //===============================================================
    public abstract void OpenAppSettings();
    public abstract void InstallAppLocal(string uri);
    public abstract bool IsAppInstalled(string uri);
    public abstract void DownloadApp(string uri);
    public abstract void OpenApp(string uri);
    /// <summary>
    /// These base versions return 0 for the app version, do nothing on uninstall, and the two bool
    /// methods below report true without acting, unless a subclass overrides them.
    /// </summary>
    virtual public int GetAppVersion(string uri){
        return 0;
    }
    virtual public void UninstallApp(string uri){

    }
    virtual public bool JoinQQGroup(string qqNum, string key)
    {
        return true;
    }

    virtual public void OpenEvaluationPage()
    {
    }
    virtual public bool JumpWeChatApp()
    {
        return true;
    }
    //===============================================================
    //                  Permission
    //===============================================================
    public abstract bool CheckSystemPermission(SystemPermission permision);
    public abstract void OpenSystemPermissionSetting(SystemPermission permision);
    public abstract void RequestSystemPermission(SystemPermission permision);
    //===============================================================
    //                  Photo
    //===============================================================
    virtual public void SavePhotoToAlbum(byte[] photoByte, System.Action<bool> onSavePhotoCallback){}
    //===============================================================
    //                  Device Information
    //===============================================================
    virtual public string GetPhoneScreenSize()
    {
        // Screen, CPU, GPU, memory and OS getters return empty strings unless overridden, so an
        // empty result means the platform supplies no value.
        return string.Empty;
    }
    virtual public string GetPhoneScreenResolution()
    {
        return string.Empty;
    }
    virtual public string GetPhoneScreenDPI()
    {
        return string.Empty;
    }
    virtual public string GetPhoneOSVersion()
    {
        return string.Empty;
    }
    virtual public string GetPhoneModel()
    {
        return string.Empty;
    }
    virtual public string GetPhoneGpuMem()
    {
        return string.Empty;
    }
    virtual public string GetPhoneGpuFreq()
    {
        return string.Empty;
    }
    virtual public string GetPhoneCPUFreq()
    {
        return string.Empty;
    }
    virtual public string GetPhoneCPUCores()
    {
        return string.Empty;
    }
    virtual public string GetPhoneSysMem()
    {
        return string.Empty;
    }

    /// <summary>
    /// No-op debug mode setters that a platform may override.
    /// </summary>
    virtual public void SetSdcardDebugMode(string debugmode) { }
    virtual public void SetLibraryDebugMode(string debugmode) { }

    /// <summary>
    /// Returns 0 unless a subclass reports an on-screen keyboard height.
    /// </summary>
    virtual public float GetKeyboardHeight()
    {
        return 0;
    }

    public string VideoClassifySoPath { get { return mVideoClassifySoPath; } }

    /// <summary>
    /// Leaves mVideoClassifySoPath empty; only an override fills VideoClassifySoPath.
    /// </summary>
    virtual protected void RefreshVideoClassifySoPath()
    {
    }

    public string GetAdPlt()
    {
        return mAdPlt;
    }
    public string GetAdCrid()
    {
        return mAdCrid;
    }
    virtual protected void RefreshAdParams(){}
}
