/*
 * UI layer slots for 2D panels, in a portrait set and a landscape set.
 */
namespace ValleTra.TwoD
{
    /// <summary>
    /// panel 所在UI层级
    /// </summary>
    public enum LayerType
    {
        Bottom,
        Middle,
        Top,
        Tip,
        /// <summary>
        /// The landscape layers repeat the four base layers in the same order, so each has its base
        /// value plus 4, for example Bottom 0 and BottomLandscape 4.
        /// </summary>
        BottomLandscape,
        MiddleLandscape,
        TopLandscape,
        TipLandscape
    }
}
