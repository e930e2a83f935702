using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Text input of the 3D live panel.
    /// </summary>
    public class InputFieldThreeD : MonoBehaviour
    {
    }
}
