/*
 * Groups the ChangeItem slots of one page and lets a SlideView fade, position and show the page as
 * a panel. Hiding a page first resets every slot to its unopened state, so old products do not
 * reappear when it is shown again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValleTra.Lanlario
{
    public class ChangeSlidePage : MonoBehaviour, SlideView.SlidePanel
    {

        private List<ChangeItem> mItems = new List<ChangeItem>();
        private CanvasGroup mCG;

        public List<ChangeItem> Items
        {
            get
            {
                // On first use this collects all ChangeItem children, including inactive ones. If
                // none exist, the search repeats on every access.
                if (mItems.Count <= 0)
                {
                    ChangeItem[] items = this.GetComponentsInChildren<ChangeItem>(true);
                    foreach (ChangeItem item in items)
                    {
                        mItems.Add(item);
                    }
                }
                return mItems;
            }
        }

        public CanvasGroup CG
        {
            get
            {
                // The CanvasGroup is looked up once and cached for later alpha changes.
                if (!mCG)
                {
                    mCG = GetComponent<CanvasGroup>();
                }
                return mCG;
            }
        }

        public void ClearPage()
        {
            foreach (ChangeItem item in Items)
            {
                item.ClearItem();
            }
        }

        public void SetVisible(bool show)
        {
            if(!show)
            {
                foreach (ChangeItem item in Items)
                {
                    item.ClearItem();
                }
            }
            gameObject.SetActive(show);
        }

        void SlideView.SlidePanel.SetAlpha(float alpha)
        {            
            CG.alpha = alpha;
        }

        void SlideView.SlidePanel.SetColliderEnable(bool enable)
        {
          
        }

        void SlideView.SlidePanel.SetPos(UnityEngine.Vector3 pos)
        {
            // The Vector3 converts to a Vector2, so its z value is dropped.
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }
}
