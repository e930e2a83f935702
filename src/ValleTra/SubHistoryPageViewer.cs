/*
 * Collects the rows of a sub list page when Start runs. Each direct child whose name contains
 * subListPage is recorded in mPageLines and given a SlideLine if it lacks one. Its children whose
 * names contain listPageVerticalItem are grouped under the row's name in mPageItems and counted in
 * ItemCount. mStartAction, if it was assigned before Start, is called after the scan, once these
 * collections are ready.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ValleTra
{
    public class SubHistoryPageViewer : MonoBehaviour
    {
        int mItemCount = 0;
        private GameObject mListTrigger;
        
        public List<GameObject> mPageLines = new List<GameObject>();
        /// <summary>
        /// Rows with the same name share one list, and a row with no items gets no key.
        /// </summary>
        public Dictionary<string, List<GameObject>> mPageItems = new Dictionary<string, List<GameObject>>();
        public System.Action mStartAction;

        public int ItemCount { get { return mItemCount; } }

        public GameObject ListTrigger
        {
            get
            {
                // The last matching child wins; if no child matches, the search repeats on every
                // access.
                if (mListTrigger == null)
                {
                    foreach (Transform trans in gameObject.transform)
                    {
                        if (trans.gameObject.name.Contains("Trigger"))
                        {
                            mListTrigger = trans.gameObject;
                        }
                    }
                }
                return mListTrigger;
            }
        }

        // Use this for initialization
        void Start()
        {
            SlideLine line;
            // Only direct children are scanned, both for rows and for the items within each row.
            foreach (Transform trans in gameObject.transform)
            {
                if(trans.gameObject.name.Contains("subListPage"))
                {
                    mPageLines.Add(trans.gameObject);
                        line = trans.gameObject.GetComponent<SlideLine>();
                        if (line == null)
                        {
                            trans.gameObject.AddComponent<SlideLine>();
                        }
                        foreach (Transform child in trans.gameObject.transform)
                        {
                            if (child.gameObject.name.Contains("listPageVerticalItem"))
                            {
                                if (!mPageItems.ContainsKey(trans.gameObject.name))
                                {
                                    mPageItems.Add(trans.gameObject.name, new List<GameObject>());
                                }
                                mPageItems[trans.gameObject.name].Add(child.gameObject);
                                // ItemCount totals the items across all rows, so two rows of four
                                // give 8.
                                mItemCount++;
                            }
                        }

                }

            }

            if (mStartAction != null)
            {
                mStartAction();
            }
        }

    }
}
