/*
 * Gives lazy, cached access to a debug panel's switches: three ToggleGroup children found by name
 * under this object, and MenuButton children found by name under each group. A getter looks its
 * child up only while its backing field compares equal to null, so the Transform.Find and
 * GetComponent work is done once per object. Button getters go through their group's getter, so
 * reading any button first resolves its group. The child paths are fixed strings, and the prefab
 * hierarchy must match them.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;

namespace ValleTra
{
    public class DebugPanel : MonoBehaviour
    {
        private ToggleGroup mBackendSwitch;
        /// <summary>
        /// Transform.Find returns null for a missing child, and calling GetComponent on that throws
        /// a NullReferenceException. A renamed BackendSwitch child therefore breaks this getter and
        /// both backend button getters.
        /// </summary>
        public ToggleGroup BackendSwitch
        {
            get
            {
                // Unity overloads == for its objects, so this check also reruns the lookup if a
                // cached component was destroyed.
                if (mBackendSwitch == null)
                {
                    mBackendSwitch = transform.Find("BackendSwitch").GetComponent<ToggleGroup>();
                }
                return mBackendSwitch;
            }
        }
        
        private MenuButton mBackendSwitchRelease;
        public MenuButton BackendSwitchRelease
        {
            get
            {
                if (mBackendSwitchRelease == null)
                {
                    // The backend and statistic groups both contain children named ReleaseBe and
                    // TestBe. The search is scoped to the group's own transform, so each getter
                    // returns the button of its own group.
                    mBackendSwitchRelease = BackendSwitch.transform.Find("ReleaseBe").GetComponent<MenuButton>();
                }
                return mBackendSwitchRelease;
            }
        }

        private MenuButton mBackendSwitchTest;
        public MenuButton BackendSwitchTest
        {
            get
            {
                if (mBackendSwitchTest == null)
                {
                    mBackendSwitchTest = BackendSwitch.transform.Find("TestBe").GetComponent<MenuButton>();
                }
                return mBackendSwitchTest;
            }
        }

        private ToggleGroup mStatisticSwitch;
        public ToggleGroup StatisticSwitch
        {
            get
            {
                if (mStatisticSwitch == null)
                {
                    mStatisticSwitch = transform.Find("StatisticSwitch").GetComponent<ToggleGroup>();
                }
                return mStatisticSwitch;
            }
        }
        
        private MenuButton mStatisticSwitchRelease;
        public MenuButton StatisticSwitchRelease
        {
            get
            {
                if (mStatisticSwitchRelease == null)
                {
                    mStatisticSwitchRelease = StatisticSwitch.transform.Find("ReleaseBe").GetComponent<MenuButton>();
                }
                return mStatisticSwitchRelease;
            }
        }
        
        private MenuButton mStatisticSwitchTest;
        public MenuButton StatisticSwitchTest
        {
            get
            {
                if (mStatisticSwitchTest == null)
                {
                    mStatisticSwitchTest = StatisticSwitch.transform.Find("TestBe").GetComponent<MenuButton>();
                }
                return mStatisticSwitchTest;
            }
        }
        
        private ToggleGroup mLogLevelSwitch;
        /// <summary>
        /// Holds the five log-level buttons below, looked up by the names Debug, Info, KeyInfo,
        /// Warning and Error.
        /// </summary>
        public ToggleGroup LogLevelSwitch
        {
            get
            {
                if (mLogLevelSwitch == null)
                {
                    mLogLevelSwitch = transform.Find("LogLevelSwitch").GetComponent<ToggleGroup>();
                }
                return mLogLevelSwitch;
            }
        }
        
        private MenuButton mLogLevelSwitchDebug;
        public MenuButton LogLevelSwitchDebug
        {
            get
            {
                if (mLogLevelSwitchDebug == null)
                {
                    // The log-level buttons follow the same lazy pattern, and the first read of
                    // each one forces LogLevelSwitch to resolve.
                    mLogLevelSwitchDebug = LogLevelSwitch.transform.Find("Debug").GetComponent<MenuButton>();
                }
                return mLogLevelSwitchDebug;
            }
        }
        
        private MenuButton mLogLevelSwitchInfo;
        public MenuButton LogLevelSwitchInfo
        {
            get
            {
                if (mLogLevelSwitchInfo == null)
                {
                    mLogLevelSwitchInfo = LogLevelSwitch.transform.Find("Info").GetComponent<MenuButton>();
                }
                return mLogLevelSwitchInfo;
            }
        }
        
        private MenuButton mLogLevelSwitchKeyInfo;
        public MenuButton LogLevelSwitchKeyInfo
        {
            get
            {
                if (mLogLevelSwitchKeyInfo == null)
                {
                    mLogLevelSwitchKeyInfo = LogLevelSwitch.transform.Find("KeyInfo").GetComponent<MenuButton>();
                }
                return mLogLevelSwitchKeyInfo;
            }
        }
        
        private MenuButton mLogLevelSwitchWarning;
        public MenuButton LogLevelSwitchWarning
        {
            get
            {
                if (mLogLevelSwitchWarning == null)
                {
                    mLogLevelSwitchWarning = LogLevelSwitch.transform.Find("Warning").GetComponent<MenuButton>();
                }
                return mLogLevelSwitchWarning;
            }
        }
        
        private MenuButton mLogLevelSwitchError;
        public MenuButton LogLevelSwitchError
        {
            get
            {
                if (mLogLevelSwitchError == null)
                {
                    mLogLevelSwitchError = LogLevelSwitch.transform.Find("Error").GetComponent<MenuButton>();
                }
                return mLogLevelSwitchError;
            }
        }
    }
}
