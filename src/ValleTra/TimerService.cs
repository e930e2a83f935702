/*
 * Drives timers from the game-object service's EVENT_ON_UPDATE: Initialize registers OnUpdate,
 * which calls OnNotifyTimer once the current Unix-millisecond time reaches mGlobalNotifyTime, the
 * earliest notify time among registered timers. OnNotifyTimer fires each due timer, steps it to
 * its next time, removes those that do not repeat, and recomputes mGlobalNotifyTime, running
 * callbacks and OnFinish only after releasing the timer lock. Subclasses supply the schedule:
 * TimerOut fires once after a delay, TimerInterval repeats at a fixed period, and SecondTimer
 * subclasses fire on whole-second boundaries of a duration they report.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ValleTra
{
    public class TimerService : VRService
    {
        /// <summary>
        /// A timer's notify time is mBaseTimeStamp plus GetDelayedTimeMs, both in milliseconds;
        /// OnStart sets the base to now, and OnStep moves it forward by one delay.
        /// </summary>
        public abstract class Timer
        {
            protected Action mOnTimer;
            protected Action<object> mOnTimerWithUserData;
            protected long mBaseTimeStamp;    //计时起点
            protected abstract int GetDelayedTimeMs();//闹钟执行时间

            public abstract bool IsRepeated();
            /// <summary>
            /// Each constructor sets one callback and nulls the other, so HandlerOnTimer calls
            /// exactly one of them, or none if null was passed.
            /// </summary>
            protected Timer(Action onTimer)
            {
                mOnTimer = onTimer;
                mOnTimerWithUserData = null;
            }
            protected Timer(Action<object> onTimer)
            {
                mOnTimer = null;
                mOnTimerWithUserData = onTimer;
            }

            public virtual long GetNotifyTime()
            {
                return mBaseTimeStamp + GetDelayedTimeMs();  //返回提示时间
            }
            public void HandlerOnTimer(object userData)
            {
                if (null != mOnTimer)
                    mOnTimer();
                if (null != mOnTimerWithUserData)
                    mOnTimerWithUserData(userData);
            }
            public virtual void OnStart()
            {
                mBaseTimeStamp = TimerService.GetTimeStamp();
            }
            /// <summary>
            /// OnStep advances from the previous notify time, not from now, so a repeating timer
            /// keeps its phase: an interval of 1000 started at 5000 notifies at 6000, fires when
            /// checked at 6016, and next notifies at 7000.
            /// </summary>
            public virtual void OnStep()
            {
                mBaseTimeStamp = GetNotifyTime();
            }
            public virtual void OnFinish()
            {

            }
        }

        /// <summary>
        /// mBaseTimeStamp holds the GetDuration value rather than a clock time, and
        /// nextNotifyTimeStemp is the absolute time returned by GetNotifyTime.
        /// </summary>
        public abstract class SecondTimer : Timer//定义几秒后响的闹钟
        {
            protected bool isCountDown=false; //闹钟是不是倒计时，isCountDown=true是倒计时计数
            protected long nextNotifyTimeStemp;
            protected abstract int GetDuration(); //返回已执行的时间
            public SecondTimer(Action onTimer, bool isCountDown) : base(onTimer)
            {
                this.isCountDown = isCountDown;
            }
            protected override int GetDelayedTimeMs()
            {
                return 0;
            }
           
            /// <summary>
            /// Repeats while the reported duration is positive; a duration of 0 or less after a
            /// step gets the timer removed.
            /// </summary>
            public override bool IsRepeated()
            {
                return mBaseTimeStamp > 0; //已执行时间大于0，闹钟还可以继续计时
            }
            public override long GetNotifyTime()
            {
                return nextNotifyTimeStemp;
            }
            
            /// <summary>
            /// Example with now = 50 000: counting down, a duration of 3250 gives 50 250 and one of
            /// 3000 gives 50 010; counting up, 3250 gives 50 750 and 3000 gives 51 000.
            /// </summary>
            protected static long GetNextNotifyTime(long mBaseTimeStamp , bool isCountDown)
            {
                long nextNotifyTimeStemp = 0;
                if (isCountDown)
                {
                    nextNotifyTimeStemp = GetTimeStamp() + (mBaseTimeStamp % 1000 == 0 ? 10 : mBaseTimeStamp % 1000);
                }
                else
                {
                    nextNotifyTimeStemp = GetTimeStamp() + (1000 - mBaseTimeStamp % 1000);
                }
                return nextNotifyTimeStemp;
            }

            public override void OnStart()
            {
                mBaseTimeStamp = GetDuration();
                nextNotifyTimeStemp = GetNextNotifyTime(mBaseTimeStamp, isCountDown);
            }
            public override void OnStep()
            {
                mBaseTimeStamp = GetDuration();
                nextNotifyTimeStemp = GetNextNotifyTime(mBaseTimeStamp, isCountDown);
            }
        }

        /// <summary>
        /// Maps each registered timer to the userData passed to its callback; read and written only
        /// under mLockAllTimers.
        /// </summary>
        private Dictionary<Timer, object> mAllTimers = new Dictionary<Timer, object>();
        private object mLockAllTimers = new object();

        /// <summary>
        /// -1 means no timer is waiting; otherwise it holds the smallest notify time, so OnUpdate
        /// can skip OnNotifyTimer on most updates.
        /// </summary>
        private long mGlobalNotifyTime = -1;

        private TimerService()
        {
        }

        public static TimerService Create()
        {
            return new TimerService();
        }

        /// <summary>
        /// Succeeds only if OnUpdate could be registered; RegisterTimer refuses all timers until
        /// this has succeeded.
        /// </summary>
        public override int Initialize(object param)
        {
            if (VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_UPDATE, OnUpdate, null, true))
            {
                mIsInitialized = true;
                return Status.Succeeded;
            }
            else
            {
                mIsInitialized = false;
                return Status.Failed;
            }
        }

        public override int Uninitialize()
        {
            VRServiceManager.GetGameObjectService().UnregisterEventAction(GameObjectService.EventType.EVENT_ON_UPDATE, OnUpdate);
            mIsInitialized = false;
            return Status.Succeeded;
        }

        /// <summary>
        /// Registering a timer that is already present replaces its userData and restarts it
        /// through OnStart. The earliest notify time is then recomputed over all timers; for
        /// example, timers at 8000 and 6000 give 6000.
        /// </summary>
        public int RegisterTimer(Timer timer, object userData)
        {
            if (null == timer || !mIsInitialized)
            {
                return Status.Failed;
            }

            lock (mLockAllTimers)
            {
                if (mAllTimers.ContainsKey(timer))
                {
                    mAllTimers[timer] = userData;
                }
                else
                {
                    mAllTimers.Add(timer, userData);
                }

                timer.OnStart();

                long newNotifyTime = long.MaxValue;
                foreach (Timer t in mAllTimers.Keys)
                {
                    long time = t.GetNotifyTime();
                    newNotifyTime = (time < newNotifyTime) ? time : newNotifyTime;
                }

                mGlobalNotifyTime = (newNotifyTime == long.MaxValue) ? -1 : newNotifyTime;
            }

            return Status.Succeeded;
        }

        /// <summary>
        /// Passes a fresh object, so the callback never receives null userData.
        /// </summary>
        public int RegisterTimer(Timer timer)
        {
            return RegisterTimer(timer, new object());
        }

        /// <summary>
        /// Does not recompute mGlobalNotifyTime; if the removed timer was the earliest, the next
        /// OnNotifyTimer finds nothing due and recomputes it. OnFinish runs only for a timer that
        /// was registered.
        /// </summary>
        public void UnregisterTimer(Timer timer)
        {
            if (null == timer)
            {
                DordatorLog.LogWarning("timer is null or haved unregistered");
                return;
            }

            lock (mLockAllTimers)
            {
                if (mAllTimers.ContainsKey(timer))
                {
                    mAllTimers.Remove(timer);
                    timer.OnFinish();
                }
            }
        }

        private void OnUpdate(object param)
        {
            // Uses >= while OnNotifyTimer fires only when a notify time is below now, so at
            // exactly the notify millisecond the call fires nothing and the timer fires on a later
            // update.
            if (mGlobalNotifyTime >= 0 && GetTimeStamp() >= mGlobalNotifyTime)
            {
                OnNotifyTimer();
            }
        }

        /// <summary>
        /// Public and also reached from OnUpdate. Each due timer fires at most once per call, even
        /// if several of its periods have passed.
        /// </summary>
        public void OnNotifyTimer()
        {
            var timersToBeNotified = new List<KeyValuePair<Timer, object>>();
            var timersToBeRemoved = new List<Timer>();

            lock (mLockAllTimers)
            {
                long newNotifyTime = long.MaxValue;
                long currentTime = GetTimeStamp();

                foreach (Timer timer in mAllTimers.Keys)
                {
                    bool isTimerFinished = false;
                    long time = timer.GetNotifyTime();
                    if (time < currentTime)
                    {
                        timersToBeNotified.Add(new KeyValuePair<Timer, object>(timer, mAllTimers[timer]));
                        // The userData is captured before OnStep, and IsRepeated is asked after
                        // stepping; that order lets a SecondTimer end once its new duration
                        // reaches 0.
                        timer.OnStep();

                        if (!timer.IsRepeated())
                        {
                            timersToBeRemoved.Add(timer);
                            isTimerFinished = true;
                        }
                    }

                    // Finished timers are left out of the minimum, while a repeating timer
                    // contributes its new, stepped notify time.
                    if (!isTimerFinished)
                    {
                        time = timer.GetNotifyTime();
                        if (time < newNotifyTime)
                        {
                            newNotifyTime = time;
                        }
                    }
                }

                if (newNotifyTime == long.MaxValue)
                {
                    mGlobalNotifyTime = -1;
                }
                else
                {
                    mGlobalNotifyTime = newNotifyTime;
                }

                // Removal waits until the foreach over mAllTimers.Keys has ended, since changing a
                // Dictionary while enumerating it throws.
                foreach (Timer t in timersToBeRemoved)
                {
                    mAllTimers.Remove(t);
                }
            }

            // Callbacks and OnFinish run after the lock is released, so they may call
            // RegisterTimer or UnregisterTimer; a timer unregistered by an earlier callback in
            // this list still fires.
            foreach (KeyValuePair<Timer, object> pair in timersToBeNotified)
            {
                pair.Key.HandlerOnTimer(pair.Value);
            }

            foreach (Timer t in timersToBeRemoved)
            {
                t.OnFinish();
            }
        }

        public static long GetTimeStamp()
        {
            // Milliseconds since the Unix epoch in UTC, rounded to a whole number; all notify
            // times in this service use this scale.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
        }

        /// <summary>
        /// Takes milliseconds since the Unix epoch and returns local time, converting the epoch
        /// with the current time zone before adding them.
        /// </summary>
        static public DateTime ConvertUnixTimeStamp2DateTime(ulong timestamp)
        {
            DateTime result = new DateTime();
            result = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddMilliseconds(timestamp);
            return result;
        }

        /// <summary>
        /// 将Unix时间戳转换为DateTime类型时间
        /// </summary>
        /// <param name="mLastUpdateTimer">以秒为单位的 Unix 时间戳</param>
        /// <returns>DateTime</returns>
        public DateTime ConvertUnixTimestamp2DateTime(int mLastUpdateTimer)
        {
            // Same conversion for a count of seconds; negative values give times before the epoch.
            DateTime dateTime = DateTime.MinValue;
            dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(mLastUpdateTimer);
            return dateTime;
        }
    }

    /// <summary>
    /// One-shot: it fires once its delay has passed after registration and is then removed, with
    /// OnFinish called after its callback. For example, a delay of 500 registered at 10 000 fires
    /// on the first update after 10 500.
    /// </summary>
    public class TimerOut : TimerService.Timer
    {
        private int mDelayTimeMs; //闹钟在多少毫秒响
        public TimerOut(Action onTimer, int delayTimeMs) : base(onTimer)
        {
            mDelayTimeMs = delayTimeMs;
        }
        public TimerOut(Action<object> onTimer, int delayTimeMs) : base(onTimer)
        {
            mDelayTimeMs = delayTimeMs;
        }
        public override bool IsRepeated()
        {
            //让闹钟不会重复响
            return false;
        }
        protected override int GetDelayedTimeMs()
        {
            return mDelayTimeMs;
        }
    }

    /// <summary>
    /// Repeats until UnregisterTimer is called; with the default interval of 0, OnStep leaves the
    /// notify time unchanged, so the timer fires on every update once that time has passed.
    /// </summary>
    public class TimerInterval : TimerService.Timer
    {
        private int mInterval;//间隔执行时间
        public TimerInterval(Action onTimer, int intervalTimeMs = 0) : base(onTimer)
        {
            mInterval = intervalTimeMs;
        }
        public override bool IsRepeated()
        {
            return true;
        }
        protected override int GetDelayedTimeMs()
        {
            return mInterval;
        }
    }
}
