/*
 * Turns the direct children of one episode-list page into clickable VR items. Awake gives each
 * child a BoxCollider, a VRInteractiveItem and an ImageButton. The Buttons property later finds
 * those buttons, sets their colors and wires hover callbacks that recolor each button's "Text"
 * child. The page implements SlideView.SlidePanel, and its public methods set its alpha, collider
 * state, anchored position and visibility.
 */
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;
using UnityEngine.UI;

namespace ValleTra.ThreeD.Widgets {
public class ListEpisodePage : MonoBehaviour, SlideView.SlidePanel {

    List<Text> mLabels = new List<Text>();
    List<ImageButton> mButtons = new List<ImageButton>();
    List<GameObject> mGameObjects = new List<GameObject>();
    CanvasGroup mCG;

    #region ---------------- properties
    public List<Text> Labels {
        get {
            // Fills the list on first read from GetComponentsInChildren, which skips inactive
            // objects; if no Text is found the list stays empty and the search repeats on the next
            // read.
            if(mLabels.Count == 0) {
                foreach(Text t in transform.GetComponentsInChildren<Text>()) {
                    mLabels.Add(t);
                }
            }
            return mLabels;
        }
    }
    public List<ImageButton> Buttons {
        get {
            // Depends on Awake having added an ImageButton to each direct child; read before
            // Awake, it finds only the buttons already present and keeps them once the list is
            // non-empty.
            if(mButtons.Count == 0) {
                foreach(ImageButton t in transform.GetComponentsInChildren<ImageButton>()) {
                    mButtons.Add(t);
                    t.OutColor = DownloadPageUtil.TryParseHtmlString("#1E1E1ECC");
                    t.OverColor = DownloadPageUtil.TryParseHtmlString("#0C0C0CCC");
                    // Each callback expects the hovered object to have a child named Text with a
                    // Text component, otherwise it throws.
                    t.SetOnOut(t.gameObject,(obj) => {
                        (((GameObject)obj).transform.FindChild("Text").GetComponent<Text>()).color = DownloadPageUtil.TryParseHtmlString("#dcdcdcff");

                    });
                    t.SetOnOver(t.gameObject,(obj) => {
                        (((GameObject)obj).transform.FindChild("Text").GetComponent<Text>()).color = DownloadPageUtil.TryParseHtmlString("#56cc52ff");

                    });
                }
            }
            return mButtons;
        }
    }
    public CanvasGroup CG {
        get {
            if(!mCG) {
                mCG = GetComponent<CanvasGroup>();
            }
            return mCG;
        }
    }
    public List<GameObject> GameObjects {
        get {
            return mGameObjects;
        }
    }
    #endregion
    void Awake() {
        foreach(Transform t in transform) {
            Rect rect = t.GetComponent<RectTransform>().rect;
            BoxCollider col = t.gameObject.GetComponent<BoxCollider>();
            if(col == null) {
                col = t.gameObject.AddComponent<BoxCollider>();
                // The new collider matches the child's rect width and height with a thin depth of
                // 0.01; a child that already has a BoxCollider keeps that collider's own size.
                col.size = new Vector3(rect.width, rect.height, 0.01f);

            }
            t.gameObject.AddComponent<VRInteractiveItem>();
            t.gameObject.AddComponent<ImageButton>();
            mGameObjects.Add(t.gameObject);

        }
    }

    #region ---------------- public methods
    public void SetAlpha(float alpha) {
        CG.alpha = alpha;
    }
    public void SetColliderEnable(bool enable) {
        if(enable) {
            Util.EnableCollider(gameObject, false);
        }else {
            Util.DisableCollider(gameObject, false);
        }
    }
    public void SetPos(Vector3 pos) {
        // anchoredPosition is a Vector2, so the z of pos is dropped.
        gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
    }
    public void SetVisible(bool show) {
        if(show) {
            Util.Show(gameObject, false);
        }else {
            Util.Hide(gameObject, false);
        }
    }
    #endregion

}
}
