/*
 * Loads the reset view prefab from its asset bundle the first time the load message arrives and
 * instantiates it at the configured position. It then releases the bundle and attaches the
 * instance under this controller, moves the controller under the scene's UI object, and adds the
 * viewer and control components.
 */
using ValleTra;
using UnityEngine;

namespace ValleTra
{
    public class ResetView : BaseController
    {
        private GameObject mResetView;

        private void Awake()
        {
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnLoadResetView,
                                                                        StartLoadResource);
        }

        private void StartLoadResource(System.Object obj)
        {
            // Unregistering first means the prefab is loaded only once, even if the message is
            // sent again.
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnLoadResetView, StartLoadResource);

            mResMgr.LoadPrefab(ResetConfig.AssetBundlebName, ResetConfig.PrefabName,
                (Object[] objs) =>
                {
                    GameObject prefab = (objs[0] as GameObject);
                    mResetView = Object.Instantiate(prefab, ResetConfig.InitialPosition, Quaternion.identity);
                    mResetView.name = ResetConfig.ColliderName;
					LoadResourceDone();
                });
        }

        private void LoadResourceDone()
        {
            // Initialization runs only when instantiation produced an object.
            if (mResetView != null)
            {
                mResMgr.UnloadAssetBundle(ResetConfig.AssetBundlebName);
                Initialize();
            }
        }

        private void Initialize()
        {
            mResetView.transform.SetParent(gameObject.transform);
            // Requires an active object named UI in the scene, since GameObject.Find returns null
            // otherwise.
            gameObject.transform.SetParent(GameObject.Find("UI").transform);
            mResetView.AddComponent<ResetViewViewer>();
            mResetView.AddComponent<ResetViewControl>();
        }

        /// <summary>
        /// 判断是否开启回中功能
        /// </summary>
        public static bool IsResetViewEnabled()
        {
            // Enabled only when the model switch is on and the platform is not HTC Vive.
            if (ModelSwitch.ResetViewEnabled
                && !PlatformManager.CheckIfHTCVive())
            {
                return true;
            }

            return false;
        }
    }
}
