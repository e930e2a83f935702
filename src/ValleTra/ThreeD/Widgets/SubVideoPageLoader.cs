/*
 * Loads a plain video page under one new root object: plane and UI prefabs from a single video
 * bundle, plus the video and UI layer controllers, each reporting to OnResourceLoaded.
 * IsResourceLoaded waits for the page objects and both controllers. Unloading needs to release
 * only that one bundle. The root receives a SubVideoPage component, the type the other loaders'
 * GetComponent overrides also return.
 */
using UnityEngine;
using ValleTra.UI.Manager;
using UnityEngine.UI;
using LitJson;

namespace ValleTra.ThreeD.Widgets
{
    internal class SubVideoPageLoader : VideoPageLoader
    {
        public SubVideoPageLoader(VideoPlayWidgetCtrl videoPlayWidgetCtrl, ResourceManager resourceManager) : base(videoPlayWidgetCtrl, resourceManager)
        {   
        }

        public override void LoadResource()
        {
            mVideoPageRootObj = new GameObject();
            mVideoPageRootObj.name = "SubVideoPageRoot";

            // The plane slots come first, then the UI slots.
            mVideoPageObj = new GameObject[VideoPlayWidgetConfig.PlanePrefabName.Length + VideoPlayWidgetConfig.UIPrefabName.Length];

            for (int i = 0; i < VideoPlayWidgetConfig.PlanePrefabName.Length; ++i)
            {
                LoadResource(VideoPlayWidgetConfig.AssetBundlebName, VideoPlayWidgetConfig.PlanePrefabName[i],i,Vector3.zero);
            }
            for (int i = 0; i < VideoPlayWidgetConfig.UIPrefabName.Length; ++i)
            {
                // The index is offset by the plane count, so with 2 planes and 2 UI prefabs the UI
                // takes slots 2 and 3; UI sits at (0, -1.1, 2.4) while planes stay at the origin.
                LoadResource(VideoPlayWidgetConfig.AssetBundlebName, VideoPlayWidgetConfig.UIPrefabName[i], i + VideoPlayWidgetConfig.PlanePrefabName.Length, new Vector3(0, -1.1f, 2.4f));
            }
            VideoController.LoadResource(mResourceManager, OnResourceLoaded);
            UILayerController.LoadResource(mResourceManager, OnResourceLoaded);
        }

        protected override bool IsResourceLoaded()
        {
            // The && checks short-circuit, so the controllers are queried only after the page
            // objects report loaded.
            return IsVideoPageObjLoaded() && VideoController.IsResourceLoaded() && UILayerController.IsResourceLoaded();
        }

        protected override void UnloadAssetBundle()
        {
            mResourceManager.UnloadAssetBundle(VideoPlayWidgetConfig.AssetBundlebName);
        }

        protected override void AddComponent()
        {
            mVideoPageRootObj.AddComponent<SubVideoPage>();
        }
        protected override SubVideoPage GetComponent()
        {
            return mVideoPageRootObj.GetComponent<SubVideoPage>();
        }
    }
}
