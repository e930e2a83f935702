namespace ValleTra
{
    /// <summary>
    /// The type of play: Dordator or Litchi.
    /// </summary>
    public enum PlayCategory
    {
        /// <summary>
        /// The values are explicit, so the stored 0 and 1 do not depend on declaration order.
        /// </summary>
        Dordator = 0,
        Litchi = 1
    }
}
