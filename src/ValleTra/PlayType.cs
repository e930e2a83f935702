/*
 * Play types: Invalid -1, then Common, History and Related as 0 to 2.
 */
namespace ValleTra
{
    public enum PlayType
    {
        Invalid = -1,
        Common,
        History,
        Related
    }
}
