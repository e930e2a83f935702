/*
 * Config states: UpdateError -2 and UnInitialized -1, then NeedInitialUpdate 0 up to Updated 4.
 */
namespace ValleTra
{
    /// The state of config.
    public enum ConfigStatus
    {
        UpdateError = -2,
        UnInitialized = -1,
        NeedInitialUpdate,
        NeedUpdate,
        Updating,
        UpdateReady,
        Updated
    }
}
