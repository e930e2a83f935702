using VRStandardAssets.Utils;

namespace ValleTra
{
    /// <summary>
    /// Every callback receives the controller that raised it, so one receiver can serve several
    /// video pages.
    /// </summary>
    public interface NotifyCallback
    {
        /// <summary>
        /// Gets the notify value is focused or not.
        /// </summary>
        /// <param name="controller">Controller.</param>
        /// <param name="isFocused">If set to <c>true</c> is focused.</param>
        void OnNotifyFocused(VideoPageController controller, bool isFocused);

        /// <summary>
        /// Gets the notify value when clicked.
        /// </summary>
        /// <param name="controller">Controller.</param>
        void OnNotifyClicked(VideoPageController controller);

        /// <summary>
        /// Gets the notify value when swiped.
        /// </summary>
        /// <param name="controller">Controller.</param>
        void OnNotifySwip(VideoPageController controller, VRInput.SwipeDirection swipeDirection);
    }
}
