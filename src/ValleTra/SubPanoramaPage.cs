namespace ValleTra
{
    /// <summary>
    /// The panorama play page: the video is drawn on the sphere around the viewer.
    /// </summary>
    public class SubPanoramaPage : SubVideoPage
    {
    }
}
