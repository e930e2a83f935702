using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Marks one row of a list page that slides as a whole; the row is moved by its page.
    /// </summary>
    public class SlideLine : MonoBehaviour
    {
    }
}
