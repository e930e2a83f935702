namespace ValleTra
{
    /// The interface of dynamic page.
    public interface DynamicPage
    {
        /// <summary>
        /// This is the single entry point through which a page starts its own update.
        /// </summary>
        void StartUpdate();
    }
}
