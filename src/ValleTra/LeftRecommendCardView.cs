/*
 * Collects the item views and item controllers found under this object on first use and caches
 * them in lists for the card widget to iterate.
 */
namespace ValleTra
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using ValleTra.ThreeD;
    using VRStandardAssets.Menu;
    public class LeftRecommendCardView : MonoBehaviour
    {

        private List<RecommendCardItemView> mItemsView;
        private List<RecommendItemCtrl> mItems;

        public List<RecommendCardItemView> ItemsView
        {
            get
            {
                if (mItemsView == null)
                {
                    mItemsView = new List<RecommendCardItemView>();
                }

                // An empty list triggers a fresh scan, so if no child carries the component the
                // scan repeats on each access; once the list is filled, children added later are
                // not picked up.
                if (mItemsView.Count == 0)
                {
                    RecommendCardItemView[] itemViews = transform.GetComponentsInChildren<RecommendCardItemView>();
                    foreach (var item in itemViews)
                    {
                        mItemsView.Add(item);
                    }
                }
                return mItemsView;
            }
        }

        public List<RecommendItemCtrl> Items
        {
            get
            {
                if (mItems == null)
                {
                    mItems = new List<RecommendItemCtrl>();
                }

                if (mItems.Count == 0)
                {
                    RecommendItemCtrl[] items = transform.GetComponentsInChildren<RecommendItemCtrl>();
                    foreach (var item in items)
                    {
                        // IsPortraitPoster is cleared on each controller only during the scan that
                        // fills the list, not on later reads.
                        item.IsPortraitPoster = false;
                        mItems.Add(item);
                    }
                }
                return mItems;
            }
        }
    }
}
