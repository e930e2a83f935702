// Stand-in for DOTween: the local rotate tween, looped and eased, stepped each frame by a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only some of DOTween's RotateMode and Ease members are here, so their numeric values differ
    /// from the library's, where LocalAxisAdd is 3 and Linear is 1.
    /// </summary>
    public enum RotateMode { Fast, LocalAxisAdd }

    public enum Ease { Linear, OutQuad }

    public class Tweener
    {
        readonly Transform mTarget;
        readonly Vector3 mEndValue;
        readonly float mDuration;
        readonly RotateMode mMode;
        readonly Quaternion mStart;
        float mElapsed;
        int mLoops = 1;
        int mLoopsDone;
        Ease mEase = Ease.OutQuad;

        internal Tweener(Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            mTarget = target;
            mEndValue = endValue;
            mDuration = duration;
            mMode = mode;
            mStart = target.localRotation;
        }

        public Tweener SetLoops(int loops)
        {
            mLoops = loops;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            mEase = ease;
            return this;
        }

        // Returns false once the tween is done or its target is gone.
        internal bool Step(float deltaTime)
        {
            if (mTarget == null)
            {
                return false;
            }
            mElapsed += deltaTime;
            if (mDuration > 0f && mElapsed >= mDuration)
            {
                // Restart loops: each pass starts again from the start rotation.
                int passes = (int)(mElapsed / mDuration);
                if (mLoops >= 0)
                {
                    passes = Math.Min(passes, Math.Max(0, mLoops - 1 - mLoopsDone));
                }
                mLoopsDone += passes;
                mElapsed -= passes * mDuration;
            }
            float t = mDuration > 0f ? Math.Min(1f, mElapsed / mDuration) : 1f;
            float e = mEase == Ease.Linear ? t : t * (2f - t);
            mTarget.localRotation = mMode == RotateMode.LocalAxisAdd
                ? mStart * Quaternion.Euler(mEndValue * e)
                : Quaternion.Slerp(mStart, Quaternion.Euler(mEndValue), e);
            return t < 1f || mLoops < 0;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tween = new Tweener(target, endValue, duration, mode);
            TweenDriver.Add(tween);
            return tween;
        }
    }

    class TweenDriver : MonoBehaviour
    {
        static TweenDriver sInstance;
        readonly List<Tweener> mTweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (sInstance == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sInstance = go.AddComponent<TweenDriver>();
            }
            sInstance.mTweens.Add(tween);
        }

        void Update()
        {
            float dt = Time.deltaTime;
            for (int i = mTweens.Count - 1; i >= 0; i--)
            {
                if (!mTweens[i].Step(dt))
                {
                    mTweens.RemoveAt(i);
                }
            }
        }
    }
}
