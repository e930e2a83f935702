/*
 * Keeps a row of gaze-driven tabs in sync with one selected index. Awake checks that both sprite
 * arrays and the child count equal TabCount, then binds each child's MenuButton over event to its
 * own index. A gaze over a tab, or a SetTabIndex call, swaps the old tab back to its normal
 * sprite, gives the new tab its select sprite and passes the new index to the registered listener.
 * Start paints the first state with tab 0 selected.
 */
using System;
using ValleTra;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;

public class TabBarComponent : MonoBehaviour
{
    public Sprite[] TabNormalSprite;
    public Sprite[] TabSelectSprite;
    public int TabCount = 1;
    private Image[] mChildImage;
    private int mCurrentIndex;
    private Action<int> mOnTabOver;

    public void RegisterTabOverEvent(Action<int> onTabOver)
    {
        // Only one listener is kept, so registering again replaces the previous one.
        mOnTabOver = onTabOver;
    }

    public void UnRegisterTabOverEvent()
    {
        mOnTabOver = null;
    }

    void Awake()
    {
        // Any size mismatch stops setup before mChildImage is created, so updateTabStatus later
        // finds it null and draws nothing.
        if (TabNormalSprite.Length != TabCount)
        {
            DordatorLog.LogError("TabNormalSprite.Length is error");
            return;
        }

        if (TabSelectSprite.Length != TabCount)
        {
            DordatorLog.LogError("TabSelectSprite.Length is error");
            return;
        }

        if (transform.childCount != TabCount)
        {
            DordatorLog.LogError("transform.childCount is error");
            return;
        }

        mCurrentIndex = 0;
        // Hierarchy order sets the tab index: the Image on the i-th child is the tab whose index is
        // reported on gaze.
        mChildImage = new Image[TabCount];
        for (int i = 0; i < TabCount; i++)
        {
            mChildImage[i] = transform.GetChild(i).GetComponent<Image>();
            mChildImage[i].gameObject.GetComponent<MenuButton>().SetOnOver(i, OnTabOver);
        }
    }

    void Start()
    {
        updateTabStatus();
    }

    /// <summary>
    /// Repaints every tab from mCurrentIndex. It only runs at Start, because OnTabOver touches just
    /// the two tabs that change.
    /// </summary>
    private void updateTabStatus()
    {
        if (null == mChildImage)
        {
            return;
        }
        for (int i = 0; i < TabCount; i++)
        {
            if (i != mCurrentIndex)
            {
                mChildImage[i].sprite = TabNormalSprite[i];
            }
            else
            {
                mChildImage[i].sprite = TabSelectSprite[i];
            }
        }
    }

    /// <summary>
    /// Takes the same path as a gaze, so the listener is notified too. An index equal to the
    /// current one, or out of range, is ignored.
    /// </summary>
    public void SetTabIndex(int index)
    {
        OnTabOver(index);
    }

    void OnTabOver(object param)
    {
        // param is the index boxed by SetOnOver in Awake, or the int passed from SetTabIndex.
        var tab_index = (int)param;
        // Gazing again at the selected tab does nothing, so the listener fires only on a real
        // change.
        if (tab_index == mCurrentIndex)
        {
            return;
        }

        if (tab_index < 0 || tab_index >= TabCount)
        {
            return;
        }
        // Example: with tab 0 selected and a gaze over tab 2, tab 0 gets TabNormalSprite[0], tab 2
        // gets TabSelectSprite[2], and the listener receives 2.
        mChildImage[mCurrentIndex].sprite = TabNormalSprite[mCurrentIndex];
        mChildImage[tab_index].sprite = TabSelectSprite[tab_index];
        mCurrentIndex = tab_index;
        if (null != mOnTabOver)
        {
            mOnTabOver(tab_index);
        }
    }
}
