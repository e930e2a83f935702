/*
 * Times the current scene through one shared instance, created on the first GetInstance call.
 * Reset sets the scene tag, both locally and in the shared VR_CJ.Current_CJ, and restarts the
 * timer. Pause and Resume pass through to the timer, and GetDuration returns its value divided by
 * 1000 as text, which the show reports use.
 */
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// 用于统计当前场景时间使用
    /// </summary>
    class SceneDurationManager
    {
        private static SceneDurationManager instance;
        private StatisticService.StatisticTimer mStatisticTimer = new StatisticService.StatisticTimer ();

        private string mCurrentScene = "home";

        private SceneDurationManager ()
        {
        }

        /// <summary>
        /// The instance is created on first use and kept for the life of the process, so every
        /// caller shares one timer.
        /// </summary>
        public static SceneDurationManager GetInstance ()
        {
            if (instance == null) {
                instance = new SceneDurationManager ();
            }
            return instance;
        }

        public void Reset (string vr_cj = "home")
        {
            DordatorLog.LogWarning ("SceneDurationManager#Reset");
            // The chained assignment writes the same tag to both fields. Later click reports that
            // read VR_CJ.Current_CJ pick up this scene.
            mCurrentScene = VR_CJ.Current_CJ = vr_cj;

            //重置
            mStatisticTimer.Reset ();
        }

        public void Pause ()
        {
            mStatisticTimer.Pause ();
        }

        public void Resume ()
        {
            mStatisticTimer.Resume ();
        }

        public string GetDuration ()
        {
            // The timer value is divided by 1000 and returned as text. IOSStatisticService parses
            // it back with long.Parse.
            return (mStatisticTimer.GetDuration () / 1000).ToString ();
        }

        public void Pingback ()
        {
        }
    }
}
