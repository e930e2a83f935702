using UnityEngine;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// The GameObject a Lua script's UI hangs off (named after the script); LuaWidget shows and
    /// hides it with the widget.
    /// </summary>
    public class LuaUI : MonoBehaviour
    {
        public void OnShow()
        {
            gameObject.SetActive(true);
        }

        public void OnHide()
        {
            gameObject.SetActive(false);
        }
    }
}
