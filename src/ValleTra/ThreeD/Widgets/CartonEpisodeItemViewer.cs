using UnityEngine;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// A cartoon episode of the download panel; Index is zero-based.
    /// </summary>
    public class CartonEpisodeItemViewer : MonoBehaviour
    {
        public uint Index;
    }
}
