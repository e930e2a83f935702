using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Runs registered actions on the Unity main thread when the host GameObject sees a life-cycle
    /// event. Registration is thread-safe; a one-shot action runs once at the next such event.
    /// </summary>
    public class GameObjectService : VRService
    {
        public enum EventType
        {
            EVENT_ON_UPDATE = 0,
            EVENT_ON_PAUSE = 1,
            EVENT_ON_RESUME = 2,
            VRAPP_QUIT = 3,
            EVENT_ON_LATE_UPDATE = 4,
            EVENT_ON_DESTROY_EVERYTHING = 5,
        }

        private class EventAction
        {
            public Action<object> action;
            public object param;
            public bool repeat;
        }

        /// <summary>
        /// Component on the host GameObject that turns Unity messages into Fire calls, so
        /// registered actions run on the main thread.
        /// </summary>
        private class Driver : MonoBehaviour
        {
            public GameObjectService mService;

            void Update() { mService.Fire(EventType.EVENT_ON_UPDATE); }

            void LateUpdate() { mService.Fire(EventType.EVENT_ON_LATE_UPDATE); }

            void OnApplicationPause(bool pause) { mService.Fire(pause ? EventType.EVENT_ON_PAUSE : EventType.EVENT_ON_RESUME); }

            /// <summary>
            /// On quit, VRAPP_QUIT actions always run before EVENT_ON_DESTROY_EVERYTHING actions.
            /// </summary>
            void OnApplicationQuit()
            {
                mService.Fire(EventType.VRAPP_QUIT);
                mService.Fire(EventType.EVENT_ON_DESTROY_EVERYTHING);
            }
        }

        private readonly Dictionary<EventType, List<EventAction>> mActions = new Dictionary<EventType, List<EventAction>>();
        private readonly object mLock = new object();
        private Driver mDriver;

        public static GameObjectService Create()
        {
            return new GameObjectService();
        }

        public override int Initialize(object param)
        {
            // param must be a GameObject, or the cast throws. Initializing again adds a second
            // Driver, and every event then fires twice.
            mDriver = ((GameObject)param).AddComponent<Driver>();
            mDriver.mService = this;
            mIsInitialized = true;
            return Status.Succeeded;
        }

        public override int Uninitialize()
        {
            if (mDriver != null)
            {
                // Only the Driver goes away. Registered actions stay in mActions.
                UnityEngine.Object.Destroy(mDriver);
            }
            mIsInitialized = false;
            return Status.Succeeded;
        }

        /// <summary>
        /// The int is cast without a range check. An undefined value gets a list of its own that no
        /// event ever fires.
        /// </summary>
        public bool RegisterEventAction(int evt, Action<object> action, object param = null, bool repeat = false)
        {
            return RegisterEventAction((EventType)evt, action, param, repeat);
        }

        public bool RegisterEventAction(EventType evt, Action<object> action, object param = null, bool repeat = false)
        {
            if (action == null)
            {
                return false;
            }
            lock (mLock)
            {
                List<EventAction> list;
                if (!mActions.TryGetValue(evt, out list))
                {
                    list = new List<EventAction>();
                    mActions.Add(evt, list);
                }
                // The same delegate can be registered more than once, and each entry runs.
                list.Add(new EventAction { action = action, param = param, repeat = repeat });
            }
            return true;
        }

        public void UnregisterEventAction(int evt, Action<object> action)
        {
            UnregisterEventAction((EventType)evt, action);
        }

        public void UnregisterEventAction(EventType evt, Action<object> action)
        {
            lock (mLock)
            {
                List<EventAction> list;
                if (mActions.TryGetValue(evt, out list))
                {
                    // Removes every entry whose delegate equals action, whatever its param or
                    // repeat flag.
                    list.RemoveAll(a => a.action == action);
                }
            }
        }

        public void ReleaseTexture(Texture texture)
        {
            // Destroy is deferred as a one-shot to the next Update, so a texture handed over from
            // a worker thread is destroyed on the main thread.
            RegisterEventAction(EventType.EVENT_ON_UPDATE, t => UnityEngine.Object.Destroy((Texture)t), texture);
        }

        private void Fire(EventType evt)
        {
            EventAction[] actions;
            lock (mLock)
            {
                List<EventAction> list;
                if (!mActions.TryGetValue(evt, out list) || list.Count == 0)
                {
                    return;
                }
                // The snapshot is taken and one-shots are dropped under the lock, but actions run
                // outside it. An action may therefore register or unregister without deadlock. An
                // action registered during a Fire waits for the next event of that type.
                actions = list.ToArray();
                list.RemoveAll(a => !a.repeat);
            }
            foreach (EventAction a in actions)
            {
                try
                {
                    a.action(a.param);
                }
                catch (Exception e)
                {
                    // A throwing action is logged and the remaining actions still run. A throwing
                    // one-shot is still removed.
                    DordatorLog.LogError("GameObjectService " + evt + ": " + e);
                }
            }
        }
    }
}
