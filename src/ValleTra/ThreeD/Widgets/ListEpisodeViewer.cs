/*
 * Scrolls an episode list by shifting a Trigger object and every ListEpisodePage upward by a fixed
 * step. Awake records the starting anchored position of each one. MoveUp places each at that
 * origin plus the step times a move counter, and RestoreAnchor resets the counter and the
 * positions.
 */
using UnityEngine;
using VRStandardAssets.Menu;
using System.Collections.Generic;

namespace ValleTra.ThreeD.Widgets {
public class ListEpisodeViewer : MonoBehaviour {

    ImageButton mButtonUp;
    ImageButton mButtonDown;
    GameObject mTrigger;

    List<ListEpisodePage> mPages = new List<ListEpisodePage>();
    /// <summary>
    /// Keyed by "Trigger" and by page name, so two pages with the same name, or a page named
    /// Trigger, make Dictionary.Add throw in Awake.
    /// </summary>
    Dictionary<string, Vector3> mOriginAnthor = new Dictionary<string, Vector3>();

    float mMoveDistance = 0.242f;
    int mMoveTimes = 0;

    #region ---------------- properties
    public ImageButton ButtonUp {
        get {
            if(mButtonUp == null) {
                mButtonUp = transform.FindChild("up").GetComponent<ImageButton>();
            }
            return mButtonUp;
        }
    }
    public ImageButton ButtonDown {
        get {
            if(mButtonDown == null) {
                mButtonDown = transform.FindChild("down").GetComponent<ImageButton>();
            }
            return mButtonDown;
        }
    }
    public GameObject Trigger {
        get {
            if(mTrigger == null) {
                mTrigger = transform.FindChild("Trigger").gameObject;
            }
            return mTrigger;
        }
    }
    public List<ListEpisodePage> Pages {
        get {
            if(mPages.Count == 0) {
                // Once filled, the list is never refreshed, so the pages moved later are exactly
                // those whose origins Awake recorded.
                foreach(ListEpisodePage p in transform.GetComponentsInChildren<ListEpisodePage>()) {
                    mPages.Add(p);
                }
            }
            return mPages;
        }
    }
    #endregion
    
    void Awake() {
        // 记录初始的位置
        mOriginAnthor.Add("Trigger", Trigger.GetComponent<RectTransform>().anchoredPosition3D);
        foreach(ListEpisodePage p in Pages) {
            mOriginAnthor.Add(p.name, p.GetComponent<RectTransform>().anchoredPosition3D);
        }
    }

    public void RestoreAnchor() {
        mMoveTimes = 0;
        Trigger.GetComponent<RectTransform>().anchoredPosition3D = mOriginAnthor["Trigger"];
        foreach(ListEpisodePage p in Pages) {
            p.GetComponent<RectTransform>().anchoredPosition3D = mOriginAnthor[p.name];
        }
    }

    public void MoveUp() {

        // Positions are computed from the recorded origin instead of being added to the current
        // position, so repeated calls do not drift; after three calls y is origin + 3 × 0.242 =
        // origin + 0.726.
        mMoveTimes++;
        // 移动
        Trigger.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(mOriginAnthor["Trigger"].x, mOriginAnthor["Trigger"].y + mMoveTimes * mMoveDistance, mOriginAnthor["Trigger"].z);
        foreach(ListEpisodePage p in Pages) {
            p.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(mOriginAnthor[p.name].x, mOriginAnthor[p.name].y + mMoveTimes * mMoveDistance, mOriginAnthor[p.name].z);
        }
    }
}
}
