/*
 * Contract for a value a coroutine tween drives, given a float progress, a duration and a
 * time-scale flag.
 */
namespace UnityEngine.UI.CoroutineTweenExt
{
    interface ITweenValue
    {
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        float duration { get; }
        bool ValidTarget();
    }

}
