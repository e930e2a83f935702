using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValleTra;
using VRStandardAssets.Utils;

/// <summary>
/// Pages through a list with two panels (children whose name contains SlideItemName): the
/// shown one slides and fades out while the other, shown and then filled through OnPreScrollCB
/// with the new page index, slides in. UP and LEFT go to the next page, DOWN and RIGHT to the previous one.
/// A page index is valid while it is below GetCountLoaded (or GetCount); the owner
/// disables paging past its last full page.
/// </summary>
public class SlideView : MonoBehaviour
{
    public interface SlidePanel
    {
        void SetAlpha(float alpha);
        void SetColliderEnable(bool enable);
        void SetPos(Vector3 pos);
        void SetVisible(bool show);
    }

    private const float mPageDistance = 1f;

    public string SlideItemName = "Page";
    public bool mBNeedTrigger = true;
    public float MoveFactor = 0.2f;
    public float FadeOutAlpha = 0f;
    public bool IsEnabled = true;
    public SlideDirection SupportDir = SlideDirection.Horizon;
    public Func<uint> GetCount;
    public Func<uint> GetCountLoaded;
    public Action<SlidePanel, uint> OnPreScrollCB;

    private readonly List<SlidePanel> mPanels = new List<SlidePanel>();
    private int mCurrent;
    private uint mPageIndex;
    private bool mSliding;

    public uint PageIndex { get { return mPageIndex; } }

    private List<SlidePanel> Panels
    {
        get
        {
            // Collected once, in child order, on first use. Panels added later are never picked
            // up, and while none match the scan repeats on each access.
            if (mPanels.Count == 0)
            {
                foreach (Transform child in transform)
                {
                    if (child.name.Contains(SlideItemName))
                    {
                        // Only the first component on a child that implements SlidePanel counts.
                        foreach (MonoBehaviour behaviour in child.GetComponents<MonoBehaviour>())
                        {
                            if (behaviour is SlidePanel)
                            {
                                mPanels.Add((SlidePanel)behaviour);
                                break;
                            }
                        }
                    }
                }
            }
            return mPanels;
        }
    }

    public void Reset()
    {
        StopAllCoroutines();
        mSliding = false;
        mPageIndex = 0;
        mCurrent = 0;
        for (int i = 0; i < Panels.Count; i++)
        {
            Panels[i].SetPos(Vector3.zero);
            Panels[i].SetAlpha(1f);
            Panels[i].SetVisible(i == 0);
            Panels[i].SetColliderEnable(i == 0);
        }
    }

    public void OnButtonClick(VRInput.SwipeDirection dir)
    {
        bool vertical = dir == VRInput.SwipeDirection.UP || dir == VRInput.SwipeDirection.DOWN;
        // Drops input while a slide runs and swipes off the supported axis: Horizon takes only
        // LEFT and RIGHT, Vertical only UP and DOWN.
        if (!IsEnabled || mSliding || dir == VRInput.SwipeDirection.NONE || (SupportDir != SlideDirection.Both && vertical != (SupportDir == SlideDirection.Vertical)))
        {
            return;
        }
        bool next = dir == VRInput.SwipeDirection.UP || dir == VRInput.SwipeDirection.LEFT;
        // Next needs the following page below the count. Previous stops at 0, so the uint index
        // never goes below zero.
        if (next ? !HasPage(mPageIndex + 1) : mPageIndex == 0)
        {
            return;
        }
        mPageIndex = next ? mPageIndex + 1 : mPageIndex - 1;
        // The index moves even with no panels.
        if (Panels.Count == 0)
        {
            return;
        }
        SlidePanel outPanel = Panels[mCurrent];
        // Panels take turns by position. With one panel, out and in are the same: it is refilled
        // in place and Slide returns at once.
        mCurrent = (mCurrent + 1) % Panels.Count;
        SlidePanel inPanel = Panels[mCurrent];
        inPanel.SetVisible(true);
        if (OnPreScrollCB != null)
        {
            OnPreScrollCB(inPanel, mPageIndex);
        }
        // The out panel moves by step while the in panel comes from -step; both reach their end at
        // t=1.
        Vector3 step = (vertical ? Vector3.up : Vector3.left) * mPageDistance * (next ? 1 : -1);
        StartCoroutine(Slide(outPanel, inPanel, step));
    }

    private bool HasPage(uint pageIndex)
    {
        Func<uint> count = GetCountLoaded ?? GetCount;
        return count != null && pageIndex < count();
    }

    private IEnumerator Slide(SlidePanel outPanel, SlidePanel inPanel, Vector3 step)
    {
        mSliding = true;
        if (outPanel == inPanel)
        {
            mSliding = false;
            yield break;
        }
        // Both colliders are off during the move, and only the in panel gets its collider back.
        outPanel.SetColliderEnable(false);
        inPanel.SetColliderEnable(false);
        float time = 0;
        // MoveFactor is the length in seconds; at 0.2 and 60 fps that is about 12 frames. The loop
        // stops short of t=1, so the end state is set below; 0 skips the loop.
        while (time < MoveFactor)
        {
            float t = time / MoveFactor;
            outPanel.SetPos(step * t);
            outPanel.SetAlpha(Mathf.Lerp(1f, FadeOutAlpha, t));
            inPanel.SetPos(step * (t - 1));
            inPanel.SetAlpha(Mathf.Lerp(FadeOutAlpha, 1f, t));
            yield return null;
            time += Time.deltaTime;
        }
        outPanel.SetVisible(false);
        // The out panel waits hidden at the origin to be the next in panel. Its alpha stays at
        // FadeOutAlpha until then.
        outPanel.SetPos(Vector3.zero);
        inPanel.SetPos(Vector3.zero);
        inPanel.SetAlpha(1f);
        inPanel.SetColliderEnable(true);
        mSliding = false;
    }
}
