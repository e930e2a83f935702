using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// The interactive video page: a panorama page with the interactive UI layers, which follow
    /// the loader's panorama slots.
    /// </summary>
    public class SubInteractivePage : SubPanoramaPage
    {
        private InteractiveUIController mInteractiveUIController;

        protected override void AddPageControllers(GameObject[] pageObjs)
        {
            // The layers are the last count entries of pageObjs. With 5 objects and 2 names,
            // entries 3 and 4 are used.
            int count = InteractiveVideoConfig.UIPrefabName.Length;
            GameObject[] layers = new GameObject[count];
            // With too few objects the controller gets count nulls.
            if (pageObjs != null && pageObjs.Length >= count)
            {
                System.Array.Copy(pageObjs, pageObjs.Length - count, layers, 0, count);
            }
            mInteractiveUIController = new InteractiveUIController(layers);
            AddController(mInteractiveUIController);
        }

        public void SetInteractiveUILayerVisible(bool isVisible, InteractiveUIController.UILayerItem item)
        {
            if (mInteractiveUIController != null)
            {
                mInteractiveUIController.SetVisible(isVisible, item);
            }
        }
    }
}
