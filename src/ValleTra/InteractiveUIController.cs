using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Shows the interactive video's UI layers (the interactive prefabs under the page root).
    /// </summary>
    public class InteractiveUIController : VideoPageController
    {
        public enum UILayerItem
        {
            Interactive,
            ReturnPanel,
        }

        private readonly GameObject[] mLayers;

        /// <summary>
        /// layers is indexed by UILayerItem: Interactive at 0, ReturnPanel at 1.
        /// </summary>
        public InteractiveUIController(GameObject[] layers) : base(true)
        {
            mLayers = layers;
        }

        protected override string LogTag()
        {
            return "InteractiveUIController";
        }

        public void SetVisible(bool isVisible, UILayerItem item)
        {
            Log("SetVisible : " + item + ", " + isVisible);
            int index = (int)item;
            // A layer that is missing, or beyond the array, is skipped without error.
            if (mLayers != null && index < mLayers.Length && mLayers[index] != null)
            {
                mLayers[index].SetActive(isVisible);
            }
        }
    }
}
