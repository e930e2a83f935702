/*
 * Loads a panorama video page under one new root object: plane prefabs from the panorama bundle,
 * UI prefabs from the shared video bundle, and the video and UI layer controllers, each reporting
 * to OnResourceLoaded. IsResourceLoaded is true only when all three are loaded. Unloading releases
 * both bundles, and the root receives a SubPanoramaPage. SubInteractivePageLoader reuses this
 * readiness check and unload step.
 */
using UnityEngine;
using ValleTra.UI.Manager;
using UnityEngine.UI;
using LitJson;

namespace ValleTra.ThreeD.Widgets
{
    internal class SubPanoramaPageLoader : VideoPageLoader
    {
        public SubPanoramaPageLoader(VideoPlayWidgetCtrl videoPlayWidgetCtrl, ResourceManager resourceManager) : base(videoPlayWidgetCtrl, resourceManager)
        {
        }

        public override void LoadResource()
        {
            mVideoPageRootObj = new GameObject();
            mVideoPageRootObj.name = "SubPanoramaPageRoot";

            // The array is sized so plane prefabs fill the low slots and UI prefabs follow them.
            mVideoPageObj = new GameObject[PanoramaPlayWidgetConfig.PlanePrefabName.Length + PanoramaPlayWidgetConfig.UIPrefabName.Length];
            for (int i = 0; i < PanoramaPlayWidgetConfig.PlanePrefabName.Length; ++i)
            {
                LoadResource(PanoramaPlayWidgetConfig.AssetBundlebName, PanoramaPlayWidgetConfig.PlanePrefabName[i], i, Vector3.zero);
            }
            for (int i = 0; i < PanoramaPlayWidgetConfig.UIPrefabName.Length; ++i)
            {
                // UI prefabs come from the shared video bundle; with 3 planes, UI index 0 lands in
                // slot 3, placed at (0, -1.1, 2.4).
                LoadResource(VideoPlayWidgetConfig.AssetBundlebName, PanoramaPlayWidgetConfig.UIPrefabName[i], i + PanoramaPlayWidgetConfig.PlanePrefabName.Length, new Vector3(0, -1.1f, 2.4f));
            }
            VideoController.LoadResource(mResourceManager, OnResourceLoaded);
            UILayerController.LoadResource(mResourceManager, OnResourceLoaded);
        }

        protected override bool IsResourceLoaded()
        {
            // The && checks short-circuit, so the controllers are asked only after the page
            // objects report loaded.
            return IsVideoPageObjLoaded() && VideoController.IsResourceLoaded() && UILayerController.IsResourceLoaded();
        }

        protected override void UnloadAssetBundle()
        {
            mResourceManager.UnloadAssetBundle(VideoPlayWidgetConfig.AssetBundlebName);
            // Subclasses call this first and then release their own extra bundles.
            mResourceManager.UnloadAssetBundle(PanoramaPlayWidgetConfig.AssetBundlebName);
        }

        protected override void AddComponent()
        {
            mVideoPageRootObj.AddComponent<SubPanoramaPage>();
        }
        protected override SubVideoPage GetComponent()
        {
            return mVideoPageRootObj.GetComponent<SubPanoramaPage>();
        }
    }
}
