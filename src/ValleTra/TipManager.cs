/*
 * Holds a tip's background, text and parent canvas group; Init must run before these are used, and
 * it leaves the tip fully transparent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ValleTra
{
    public class TipManager : MonoBehaviour
    {
        RectTransform mBgRectTrans;
        RectTransform mTipTextRectTrans;
        Text mTipText;
        CanvasGroup mCanvasGroup;
        const float mSpeed = 0.06f;
        float mFadeinTime = 0f;
        float mFadeoutTime = 0f;
        float mAutoCloseTime = 0f;
        const float mMinValue = 0.01f;
        bool mIsShowing = true;
        System.Action mCloseCallback;
        float mMaxTextWidth;
        Vector2 mOriginTextSize = Vector2.zero;

        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="bgRectTrans">背景框</param>
        /// <param name="tipText">文字组件</param>
        public void Init(RectTransform bgRectTrans, Text tipText)
        {
            mBgRectTrans = bgRectTrans;
            // Init also triples the text's current font size on every call, so a size of 14
            // becomes 42 after one call and 126 after a second call.
            mTipText = tipText;
            //字体大小为后台设置的3倍
            mTipText.fontSize = 3 * mTipText.fontSize;
            mTipTextRectTrans = tipText.GetComponent<RectTransform>();
            // The starting text width is kept as the width limit, and the whole starting size is
            // kept as well.
            mMaxTextWidth = mTipTextRectTrans.sizeDelta.x;
            mOriginTextSize = mTipTextRectTrans.sizeDelta;
            mCanvasGroup = bgRectTrans.parent.GetComponent<CanvasGroup>();
            mCanvasGroup.alpha = 0f;
        }
    }
}
