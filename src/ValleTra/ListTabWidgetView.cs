/*
 * Looks up the list's up and down buttons and its ListTabPage children under this transform and
 * keeps them. Each lookup runs only while its cached value is empty, so the first read does the
 * search. Pages keeps the order that GetComponentsInChildren returns, which makes Pages[0] the
 * starting page; if no pages are found, the search runs again on every read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;


namespace ValleTra
{
    public class ListTabWidgetView : MonoBehaviour
    {
        private ImageButton mButtonUp;
        private ImageButton mButtonDown;
        private List<ListTabPage> mPages = new List<ListTabPage>();

        public ImageButton ButtonUp {
            get { 
                if (mButtonUp == null) {
                    mButtonUp = transform.FindChild ("up").GetComponent<ImageButton> ();
                }
                return mButtonUp;
            }
        }
        public ImageButton ButtonDown {
            get { 
                if (mButtonDown == null) {
                    mButtonDown = transform.FindChild ("down").GetComponent<ImageButton> ();
                }
                return mButtonDown;
            }
        }

        public List<ListTabPage> Pages {
            get {
                if (mPages.Count == 0) {
                    foreach(ListTabPage lp in transform.GetComponentsInChildren<ListTabPage>())
                    {
                        mPages.Add(lp);
                    }
                }
                return mPages;
            }
        }
    }
}
