// Stand-in for UnityEngine.MonoBehaviour and coroutines: life-cycle messages found by reflection, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mLive, mStarted, mDying;
        Messages mMsgs;
        internal Messages Msgs => mMsgs ??= Messages.Of(GetType());

        // Brings Awake/OnEnable/OnDisable in line with the object's state, as Unity does on activation changes.
        internal void Sync()
        {
            if (mDestroyed || mGameObject == null) return;
            bool active = !mDying && mGameObject.activeInHierarchy;
            if (active && !mAwoken)
            {
                mAwoken = true;
                Host.sBehaviours.Add(this);
                Call(Msgs.Awake);
                if (mDestroyed) return;
                active = !mDying && mGameObject.activeInHierarchy;
            }
            bool want = active && mEnabled && mAwoken;
            if (want == mLive) return;
            mLive = want;
            if (!active) Host.StopCoroutines(this, null);
            Call(want ? Msgs.OnEnable : Msgs.OnDisable);
        }

        internal object Call(MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(this, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal void DoStart()
        {
            mStarted = true;
            if (Call(Msgs.Start) is IEnumerator e) StartCoroutine(e);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (mGameObject == null || mDying || !mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Host.sCoroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1) ?? Messages.Find(GetType(), methodName, 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
            if (c != null) c.mMethod = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(this, c => c.mRoot == routine);
        public void StopCoroutine(string methodName) => Host.StopCoroutines(this, c => c.mMethod == methodName);
        public void StopAllCoroutines() => Host.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1f);
        public void CancelInvoke() => Host.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Host.CancelInvokes(this, methodName);
        public bool IsInvoking(string methodName) => Host.sInvokes.Exists(i => i.Owner == this && i.Method == methodName);
        public bool IsInvoking() => Host.sInvokes.Exists(i => i.Owner == this);

    }

    sealed class Messages
    {
        static readonly Dictionary<Type, Messages> sCache = new Dictionary<Type, Messages>();
        public readonly MethodInfo Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit;

        public static Messages Of(Type t)
        {
            lock (sCache)
            {
                if (!sCache.TryGetValue(t, out Messages m)) sCache[t] = m = new Messages(t);
                return m;
            }
        }

        Messages(Type t)
        {
            Awake = Find(t, nameof(Awake), 0);
            Start = Find(t, nameof(Start), 0);
            Update = Find(t, nameof(Update), 0);
            LateUpdate = Find(t, nameof(LateUpdate), 0);
            OnEnable = Find(t, nameof(OnEnable), 0);
            OnDisable = Find(t, nameof(OnDisable), 0);
            OnDestroy = Find(t, nameof(OnDestroy), 0);
            OnApplicationPause = Find(t, nameof(OnApplicationPause), 1);
            OnApplicationQuit = Find(t, nameof(OnApplicationQuit), 0);
        }

        internal static MethodInfo Find(Type t, string name, int argc)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) return m;
            return null;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> mCheck;
        public bool isDone => mCheck == null || mCheck();
        /// <summary>
        /// Progress is only ever 0 or 1 in this stub, unlike Unity, which reports partial progress
        /// while the operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        /// <summary>
        /// The priority is stored but ignored in this stub; Unity uses it to order queued
        /// asynchronous operations.
        /// </summary>
        public int priority { get; set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoot;
        internal string mMethod;
        internal bool mDone;
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        object mWait;
        int mWaitFrame;
        float mResumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { mOwner = owner; mRoot = routine; mStack.Push(routine); }

        internal bool Ready(bool endOfFrame)
        {
            if (mWait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || mWaitFrame >= Time.frameCount) return false;
            switch (mWait)
            {
                case WaitForSeconds _: return Time.time >= mResumeAt;
                case Coroutine c: return c.mDone;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested until it ends.
        internal void Step()
        {
            while (!mDone)
            {
                IEnumerator e = mStack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { mDone = true; Debug.LogException(ex); return; }
                if (mDone) return;
                if (!more) { mStack.Pop(); if (mStack.Count == 0) mDone = true; continue; }
                object y = e.Current;
                if (y is IEnumerator inner) { mStack.Push(inner); continue; }
                mWait = y;
                mWaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) mResumeAt = Time.time + w.mSeconds;
                return;
            }
        }
    }
}
