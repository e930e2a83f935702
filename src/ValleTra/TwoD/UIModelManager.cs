using UnityEngine;

namespace ValleTra.TwoD
{
    /// <summary>
    /// Holder of the 2D UI models; Entry attaches it beside the other managers.
    /// </summary>
    public class UIModelManager : MonoBehaviour
    {
    }
}
