using System;
using System.Collections;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Pulses an alpha value: rises from min to max, falls back to min, and repeats while looping.
    /// The value is handed to a callback each frame.
    /// </summary>
    public class FadeInAndFadeOut : MonoBehaviour
    {
        public void StartEffect(Action<float> onAlpha, float fadeInTime, float fadeOutTime, Action onFinished,
            float minAlpha, float maxAlpha, bool loop, float delay)
        {
            // Starting an effect stops every coroutine on this component, so a running pulse is
            // cut off and its onFinished is never called.
            StopAllCoroutines();
            StartCoroutine(Pulse(onAlpha, fadeInTime, fadeOutTime, onFinished, minAlpha, maxAlpha, loop, delay));
        }

        private IEnumerator Pulse(Action<float> onAlpha, float fadeInTime, float fadeOutTime, Action onFinished,
            float minAlpha, float maxAlpha, bool loop, float delay)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            // Each pass fades in and then fades out. With loop set but both times at zero, a pass
            // would finish without waiting a frame, so the loop condition lets it run only once.
            do
            {
                yield return Fade(onAlpha, minAlpha, maxAlpha, fadeInTime);
                yield return Fade(onAlpha, maxAlpha, minAlpha, fadeOutTime);
            }
            while (loop && fadeInTime + fadeOutTime > 0f);
            // Runs only when a non-looping pulse ends. A looping one never gets here.
            if (onFinished != null)
            {
                onFinished();
            }
        }

        private IEnumerator Fade(Action<float> onAlpha, float from, float to, float duration)
        {
            // Alpha follows timer / duration, and the exact end value is always sent after the
            // loop. For example, 0.5 s at 0.1 s frames sends 0, 0.2, 0.4, 0.6, 0.8 and then the
            // target. A zero duration sends only the target.
            for (float timer = 0f; timer < duration; timer += Time.deltaTime)
            {
                onAlpha(Mathf.Lerp(from, to, timer / duration));
                yield return null;
            }
            onAlpha(to);
        }
    }
}
