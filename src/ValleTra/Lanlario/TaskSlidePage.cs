/*
 * Serves as one page in a SlideView, exposing its TaskItem rows and letting the slide view fade
 * and place it. Items gathers every TaskItem under the page on first use, and CG finds the
 * CanvasGroup used for alpha. Hiding the page calls ClearItem on each row before the page is
 * deactivated.
 */
using System;
using System.Collections.Generic;
using ValleTra.Lanlario;
using static SlideView;
using UnityEngine;
using VRStandardAssets.Menu;

namespace ValleTra.Lanlario
{
    public class TaskSlidePage : MonoBehaviour, SlidePanel
    {
        private CanvasGroup mCG;
        private List<TaskItem> mItems = new List<TaskItem>();

        public List<TaskItem> Items
        {
            get
            {
                // The list is filled on first access. The true argument includes inactive rows,
                // which matters because TaskItem hides blank rows. If no rows are found, the
                // search runs again on each access.
                if (mItems.Count <= 0)
                {
                    var items = transform.GetComponentsInChildren<TaskItem>(true);
                    foreach (var item in items)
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
                // Unity's bool test also treats a destroyed component as missing, so it is looked
                // up again.
                if (!mCG)
                {
                    mCG = GetComponent<CanvasGroup>();
                }
                return mCG;
            }
        }

        public void ClearPage()
        {
            foreach (var taskItem in Items)
            {
                taskItem.ClearItem();
            }
        }

        public void SetVisible(bool show) 
        {
            if (!show)
            {
                foreach (var taskItem in Items)
                {
                    taskItem.ClearItem();
                }
            }
            gameObject.SetActive(show);
        }

        void SlidePanel.SetAlpha(float alpha)
        {
            CG.alpha = alpha;
        }

        void SlidePanel.SetColliderEnable(bool enable)
        {
        }

        void SlidePanel.SetPos(Vector3 pos)
        {
            // The Vector3 becomes the Vector2 anchoredPosition, so z is dropped.
            gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }
}
