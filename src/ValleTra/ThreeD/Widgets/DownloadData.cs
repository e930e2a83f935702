namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// The album the download panel is opened for; AlbumInfo is filled once its details arrive.
    /// </summary>
    public class DownloadData
    {
        public UiAlbumAbstract AlbumAbstract;
        public qv_album_info AlbumInfo;
    }
}
