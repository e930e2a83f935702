namespace ValleTra
{
    /// <summary>
    /// The live-show play page.
    /// </summary>
    public class SubLanlarioPage : SubVideoPage
    {
    }
}
