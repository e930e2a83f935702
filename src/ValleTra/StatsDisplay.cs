using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Debug-build overlay data: frames per second, refreshed every second.
    /// </summary>
    public class StatsDisplay : MonoBehaviour
    {
        private int mFrames;
        private float mStartTime;

        public float Fps { get; private set; }

        void Update()
        {
            mFrames++;
            float elapsed = Time.realtimeSinceStartup - mStartTime;
            if (elapsed >= 1f)
            {
                // Divides by the real elapsed time, e.g. 61 frames over 1.02 s gives about 59.8.
                Fps = mFrames / elapsed;
                mFrames = 0;
                mStartTime = Time.realtimeSinceStartup;
            }
        }
    }
}
