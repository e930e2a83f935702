using System;
using UnityEngine;
using ValleTra.UI.Manager;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Builds one play page: loads its prefabs into numbered slots under a root object and, once
    /// every slot and the controllers' resources are in, adds the page component and hands the
    /// page to the widget.
    /// </summary>
    internal abstract class VideoPageLoader
    {
        protected VideoPlayWidgetCtrl mVideoPlayWidgetCtrl;
        protected ResourceManager mResourceManager;
        protected GameObject mVideoPageRootObj;
        /// <summary>
        /// One object per prefab slot. The page counts as loaded only when the array exists and
        /// every slot is filled.
        /// </summary>
        protected GameObject[] mVideoPageObj;
        private bool mIsPageReady;
        private bool mIsUnloaded;

        protected VideoPageLoader(VideoPlayWidgetCtrl videoPlayWidgetCtrl, ResourceManager resourceManager)
        {
            mVideoPlayWidgetCtrl = videoPlayWidgetCtrl;
            mResourceManager = resourceManager;
        }

        public abstract void LoadResource();

        protected void LoadResource(string abName, string prefabName, int slot, Vector3 position)
        {
            mResourceManager.LoadPrefab(abName, prefabName, (objs) =>
            {
                // A load that returns nothing leaves its slot null, so the page is never reported.
                GameObject prefab = objs != null && objs.Length > 0 ? objs[0] as GameObject : null;
                // Loads that finish after Unload are dropped, so nothing is created under a
                // destroyed root.
                if (mIsUnloaded || prefab == null)
                {
                    DordatorLog.LogWarning("VideoPageLoader : not loaded " + abName + "/" + prefabName);
                    return;
                }
                GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
                obj.name = prefabName;
                // With false, the local transform is kept, so position is relative to the root.
                obj.transform.SetParent(mVideoPageRootObj.transform, false);
                obj.transform.localPosition = position;
                mVideoPageObj[slot] = obj;
                OnResourceLoaded();
            });
        }

        protected void OnResourceLoaded()
        {
            // Only the first completed load reports the page. Later calls never add the component
            // twice.
            if (mIsPageReady || mIsUnloaded || !IsResourceLoaded())
            {
                return;
            }
            // The flag is set before AddComponent, so a call re-entering from there returns early.
            mIsPageReady = true;
            AddComponent();
            mVideoPlayWidgetCtrl.OnVideoPageLoaded(GetComponent(), mVideoPageObj);
        }

        /// <summary>
        /// An override can wait for extra resources. It must call OnResourceLoaded when those
        /// arrive.
        /// </summary>
        protected virtual bool IsResourceLoaded()
        {
            return IsVideoPageObjLoaded();
        }

        protected bool IsVideoPageObjLoaded()
        {
            return mVideoPageObj != null && Array.TrueForAll(mVideoPageObj, obj => obj != null);
        }

        /// <summary>
        /// Leaves the page (stopping its video), destroys its objects and releases its bundles.
        /// </summary>
        public void Unload()
        {
            // The flag is set first, so loads still pending are dropped when they finish.
            mIsUnloaded = true;
            if (mVideoPageRootObj != null)
            {
                // The component exists only once the page is ready, because AddComponent runs only
                // then.
                SubVideoPage page = mIsPageReady ? GetComponent() : null;
                if (page != null)
                {
                    page.ExitPage();
                }
                UnityEngine.Object.Destroy(mVideoPageRootObj);
                mVideoPageRootObj = null;
            }
            UnloadAssetBundle();
        }

        protected abstract void UnloadAssetBundle();

        protected abstract void AddComponent();

        protected abstract SubVideoPage GetComponent();
    }
}
