/*
 * Contract for a 2D network-error view: open it with an int status, react when it is shown, and
 * handle retry clicks.
 */
namespace ValleTra.TwoD
{
    public interface IUINetworkErrorController
    {
        void OpenUINetworkError(int status);

        void OnUINetworkErrorShow();

        void OnClickNetworkErrorRetry();
    }
}
