using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// One page of search tabs under SearchListTabWidgetView.
    /// </summary>
    public class SearchListTabPage : MonoBehaviour
    {
    }
}
