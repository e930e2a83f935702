namespace ValleTra
{
    /// <summary>The direction of a user's drag event when it begins.</summary>
    public enum SlideDirection
    {
        /// <summary> the user slides vertically.</summary>
        Vertical = 0,

        /// <summary> the user slides horizontally.</summary>
        Horizon = 1,

        /// <summary> the user can slide in both directions.</summary>
        Both = 2
    }
}
