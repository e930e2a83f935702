/*
 * Scroll axis: Horizontal is 0 and so the default value, Vertical is 1.
 */
namespace ValleTra
{
    public enum ScrollOrientation
    {
        Horizontal,
        Vertical
    }
}
