/*
 * Live states: Invalid -1, then NotStarted, Ongoing, Playback and Finished as 0 to 3.
 */
namespace ValleTra
{
    public enum LiveMode
    {
        Invalid = -1,
        NotStarted = 0,
        Ongoing = 1,
        Playback = 2,
        Finished = 3
    }
}
