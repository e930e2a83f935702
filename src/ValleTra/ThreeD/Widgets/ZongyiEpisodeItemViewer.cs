using UnityEngine;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// A variety-show episode of the download panel, found by its album, year and month.
    /// </summary>
    public class ZongyiEpisodeItemViewer : MonoBehaviour
    {
        public ulong AlbumQPID;
        public uint Year;
        public uint Month;

        public uint Index { get; set; }
    }
}
