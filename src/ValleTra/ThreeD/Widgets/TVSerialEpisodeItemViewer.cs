using UnityEngine;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// A series episode of the download panel; Index is zero-based.
    /// </summary>
    public class TVSerialEpisodeItemViewer : MonoBehaviour
    {
        public uint Index;
    }
}
