/*
 * Builds the interactive form of the panorama video page. It creates a named root object, loads
 * panorama plane prefabs, panorama UI prefabs and interactive UI prefabs into one slot array, and
 * starts the video and UI layer controllers loading with OnResourceLoaded as their callback.
 * Unloading extends the panorama loader's version by one more bundle. The root gets a
 * SubInteractivePage, which ShowInteractiveUIlayer later reaches to toggle an interactive layer.
 */
using UnityEngine;
using ValleTra.UI.Manager;
using UnityEngine.UI;
using LitJson;

namespace ValleTra.ThreeD.Widgets
{
    internal class SubInteractivePageLoader : SubPanoramaPageLoader
    {
        public SubInteractivePageLoader(VideoPlayWidgetCtrl videoPlayWidgetCtrl, ResourceManager resourceManager) : base(videoPlayWidgetCtrl, resourceManager)
        {
        }
        public override void LoadResource()
        {
            // The panorama LoadResource is not called, so its steps are repeated here with a
            // different root name before the interactive step is added.
            mVideoPageRootObj = new GameObject();
            mVideoPageRootObj.name = "SubInteractiveVideoPageRoot";

            // Slots run planes, then panorama UI, then interactive UI; for example, 1 plane, 2 UI
            // and 3 interactive names give 6 slots.
            mVideoPageObj = new GameObject[PanoramaPlayWidgetConfig.PlanePrefabName.Length + PanoramaPlayWidgetConfig.UIPrefabName.Length + InteractiveVideoConfig.UIPrefabName.Length];

            for (int i = 0; i < PanoramaPlayWidgetConfig.PlanePrefabName.Length; ++i)
            {
                LoadResource(PanoramaPlayWidgetConfig.AssetBundlebName, PanoramaPlayWidgetConfig.PlanePrefabName[i], i, Vector3.zero);
            }

            for (int i = 0; i < PanoramaPlayWidgetConfig.UIPrefabName.Length; ++i)
            {
                LoadResource(VideoPlayWidgetConfig.AssetBundlebName, PanoramaPlayWidgetConfig.UIPrefabName[i], i + PanoramaPlayWidgetConfig.PlanePrefabName.Length, new Vector3(0, -1.1f, 2.4f));
            }

            for (int i = 0; i < InteractiveVideoConfig.UIPrefabName.Length; ++i)
            {
                // The offset skips both earlier groups, so in that example the interactive prefabs
                // take slots 3 to 5, drawn from their own bundle at the same UI position.
                LoadResource(InteractiveVideoConfig.AssetBundlebName, InteractiveVideoConfig.UIPrefabName[i], i + PanoramaPlayWidgetConfig.PlanePrefabName.Length + PanoramaPlayWidgetConfig.UIPrefabName.Length, new Vector3(0, -1.1f, 2.4f));
            }
            VideoController.LoadResource(mResourceManager, OnResourceLoaded);
            UILayerController.LoadResource(mResourceManager, OnResourceLoaded);
        }

        /// <summary>
        /// Readiness uses the panorama check unchanged: page objects, VideoController and
        /// UILayerController.
        /// </summary>
        protected override bool IsResourceLoaded()
        {  
            return base.IsResourceLoaded();
        }

        protected override void UnloadAssetBundle()
        {
            // The base call releases the shared video and panorama bundles first; the interactive
            // bundle is released after them.
            base.UnloadAssetBundle();
            mResourceManager.UnloadAssetBundle(InteractiveVideoConfig.AssetBundlebName);
        }

        protected override void AddComponent()
        {
            mVideoPageRootObj.AddComponent<SubInteractivePage>();
        }

        protected override SubVideoPage GetComponent()
        {
            return mVideoPageRootObj.GetComponent<SubInteractivePage>();
        }

        public void ShowInteractiveUIlayer(bool isVisible, InteractiveUIController.UILayerItem item)
        {
            // The component is looked up on every call, so AddComponent must have run first;
            // otherwise GetComponent yields null.
            mVideoPageRootObj.GetComponent<SubInteractivePage>().SetInteractiveUILayerVisible(isVisible, item);
        }
    }
}
