// Stand-in for Unity's player loop and Time: the host runs frames, quits, and resets the stand-in's statics for tests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Invocation { public MonoBehaviour Owner; public string Method; public float Due, Rate; public bool Cancelled; }

        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static readonly List<Invocation> sInvokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
        static string sDataFolder;
        static bool sInFrame, sQuitRequested;

        // Raised by Reset so other parts of the stand-in can clear their own statics.
        internal static event Action Resetting;

        public static string DataFolder
        {
            get
            {
                if (sDataFolder == null) sDataFolder = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(sDataFolder);
                return sDataFolder;
            }
            set => sDataFolder = value;
        }
        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string ServerAddress { get; set; } = "127.0.0.1";
        public static bool HasQuit { get; private set; }

        public static void RunFrames(int count) { for (int i = 0; i < count && !HasQuit; i++) RunFrame(); }

        public static bool RunUntil(Func<bool> done, float timeoutSeconds = 10f)
        {
            var sw = Stopwatch.StartNew();
            while (!done())
            {
                if (HasQuit || sw.Elapsed.TotalSeconds > timeoutSeconds) return false;
                RunFrame();
                Thread.Sleep(5);
            }
            return true;
        }

        public static void RunFrame()
        {
            if (HasQuit) return;
            Time.Advance();
            Input.NextFrame();
            sInFrame = true;
            try
            {
                foreach (MonoBehaviour b in sBehaviours.ToArray()) if (b.mLive && !b.mStarted) b.DoStart();
                foreach (MonoBehaviour b in sBehaviours.ToArray())
                {
                    if (!b.mLive) continue;
                    if (!b.mStarted) b.DoStart();
                    if (b.mLive) b.Call(b.Msgs.Update);
                }
                RunInvokes();
                RunCoroutines(false);
                foreach (MonoBehaviour b in sBehaviours.ToArray()) if (b.mLive && b.mStarted) b.Call(b.Msgs.LateUpdate);
                RunDestroys();
                RunCoroutines(true);
                sBehaviours.RemoveAll(b => b.mDestroyed);
            }
            finally { sInFrame = false; }
            if (sQuitRequested) Quit();
        }

        static void RunInvokes()
        {
            foreach (Invocation i in sInvokes.ToArray())
            {
                if (i.Cancelled || Time.time < i.Due) continue;
                if (i.Rate >= 0f) i.Due += Mathf.Max(i.Rate, 0.0001f); else { i.Cancelled = true; sInvokes.Remove(i); }
                var m = Messages.Find(i.Owner.GetType(), i.Method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
                else i.Owner.Call(m);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in sCoroutines.ToArray()) if (!c.mDone && c.Ready(endOfFrame)) c.Step();
            sCoroutines.RemoveAll(c => c.mDone);
        }

        static void RunDestroys()
        {
            foreach (var d in sDestroyQueue.ToArray())
                if (d.Value <= Time.time) { sDestroyQueue.Remove(d); DestroyNow(d.Key); }
        }

        internal static void ScheduleDestroy(Object o, float delay) => sDestroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in sCoroutines) if (c.mOwner == (object)owner && (match == null || match(c))) c.mDone = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            sInvokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in sInvokes) if (i.Owner == (object)owner && (method == null || i.Method == method)) i.Cancelled = true;
            sInvokes.RemoveAll(i => i.Cancelled);
        }

        // Destroys at once: OnDisable over the hierarchy, then OnDestroy, then the objects read as null.
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.mDestroyed) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all) foreach (Component c in g.mComponents) if (c is MonoBehaviour b) b.mDying = true;
                foreach (GameObject g in all) foreach (Component c in g.mComponents.ToArray()) (c as MonoBehaviour)?.Sync();
                foreach (GameObject g in all) foreach (Component c in g.mComponents.ToArray()) Finish(c);
                foreach (GameObject g in all) { RemoveRef(GameObject.sAll, g); g.mDestroyed = true; }
                if (go.transform.mParent != null) RemoveRef(go.transform.mParent.mChildren, go.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) { b.mDying = true; b.Sync(); }
                Finish(c);
                if (c.gameObject != null) RemoveRef(c.gameObject.mComponents, c);
            }
            o.mDestroyed = true;
        }

        // Destroyed objects compare equal to each other, so lists drop them by reference.
        static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.transform.mChildren) Collect(t.mGameObject, into);
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour b && !b.mDestroyed)
            {
                StopCoroutines(b, null);
                CancelInvokes(b, null);
                if (b.mAwoken) b.Call(b.Msgs.OnDestroy);
            }
            c.mDestroyed = true;
        }

        internal static void RequestQuit() { if (sInFrame) sQuitRequested = true; else Quit(); }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Awoken()) b.Call(b.Msgs.OnApplicationPause, paused);
        }

        // As the app leaves: OnApplicationPause(true), OnApplicationQuit, then every object is destroyed.
        public static void Quit()
        {
            if (HasQuit) return;
            Pause(true);
            foreach (MonoBehaviour b in Awoken()) b.Call(b.Msgs.OnApplicationQuit);
            HasQuit = true;
            foreach (GameObject go in GameObject.sAll.ToArray()) if (go.transform.mParent == null) DestroyNow(go);
        }

        static MonoBehaviour[] Awoken() => sBehaviours.FindAll(b => !b.mDestroyed && b.mAwoken && b.gameObject.activeInHierarchy).ToArray();

        public static void Reset()
        {
            GameObject.sAll.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sDestroyQueue.Clear();
            sDataFolder = null;
            sInFrame = sQuitRequested = HasQuit = false;
            ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            ServerAddress = "127.0.0.1";
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Screen.Reset();
            PlayerPrefs.Reset();
            Debug.isDebugBuild = true;
            Caching.maximumAvailableDiskSpace = long.MaxValue;
            Physics.queriesHitTriggers = true;
            Resetting?.Invoke();
        }
    }

    public static class Time
    {
        static readonly Stopwatch sClock = Stopwatch.StartNew();
        static double sLast;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        /// <summary>
        /// Host.Reset restarts this clock, so after a reset it counts from the reset, unlike Unity,
        /// where it counts from startup.
        /// </summary>
        public static float realtimeSinceStartup => (float)sClock.Elapsed.TotalSeconds;

        internal static void Advance()
        {
            double now = sClock.Elapsed.TotalSeconds;
            unscaledDeltaTime = frameCount == 0 ? 0f : (float)Math.Min(now - sLast, maximumDeltaTime);
            sLast = now;
            unscaledTime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            sClock.Restart();
            sLast = 0;
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
