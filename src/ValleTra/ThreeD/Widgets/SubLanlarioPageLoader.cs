/*
 * Loads the parts of a Lanlario video page under one new root object: plane prefabs from the
 * Lanlario bundle, UI prefabs from the shared video bundle, and the video and UI layer
 * controllers, each reporting to OnResourceLoaded. IsResourceLoaded reports ready only when the
 * page objects and both controllers have all loaded. Unloading releases both bundles, and the root
 * receives a SubLanlarioPage component.
 */
using UnityEngine;
using ValleTra.UI.Manager;
using UnityEngine.UI;
using LitJson;

namespace ValleTra.ThreeD.Widgets
{
    internal class SubLanlarioPageLoader : VideoPageLoader
    {
        public SubLanlarioPageLoader(VideoPlayWidgetCtrl videoPlayWidgetCtrl, ResourceManager resourceManager) : base(videoPlayWidgetCtrl, resourceManager)
        {
        }

        public override void LoadResource()
        {
            mVideoPageRootObj = new GameObject();
            mVideoPageRootObj.name = "SubLanlarioPageRoot";

            // There is one slot for each plane prefab, followed by one for each UI prefab.
            mVideoPageObj = new GameObject[LanlarioPlayWidgetConfig.PlanePrefabName.Length + LanlarioPlayWidgetConfig.UIPrefabName.Length];
            for (int i = 0; i < LanlarioPlayWidgetConfig.PlanePrefabName.Length; ++i)
            {
                LoadResource(LanlarioPlayWidgetConfig.AssetBundlebName, LanlarioPlayWidgetConfig.PlanePrefabName[i], i, Vector3.zero);
            }
            for (int i = 0; i < LanlarioPlayWidgetConfig.UIPrefabName.Length; ++i)
            {
                // The UI names come from the Lanlario config but load from the shared video
                // bundle; with 2 planes, the first UI prefab takes slot 2 and sits below and ahead
                // of the origin.
                LoadResource(VideoPlayWidgetConfig.AssetBundlebName, LanlarioPlayWidgetConfig.UIPrefabName[i], i + LanlarioPlayWidgetConfig.PlanePrefabName.Length, new Vector3(0, -1.1f, 2.4f));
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
            // Both bundles are released here because this class builds its page from each of them.
            mResourceManager.UnloadAssetBundle(VideoPlayWidgetConfig.AssetBundlebName);
            mResourceManager.UnloadAssetBundle(LanlarioPlayWidgetConfig.AssetBundlebName);
        }

        protected override void AddComponent()
        {
            mVideoPageRootObj.AddComponent<SubLanlarioPage>();
        }
        protected override SubVideoPage GetComponent()
        {
            return mVideoPageRootObj.GetComponent<SubLanlarioPage>();
        }
    }
}
