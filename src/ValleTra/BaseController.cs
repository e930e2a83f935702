using UnityEngine;
using ValleTra.UI.Manager;

namespace ValleTra
{
    /// <summary>
    /// Base of the scene controllers: hands them the registries. Subclasses declare their own
    /// private Awake, so the registries are read on use rather than set in a base Awake.
    /// </summary>
    public class BaseController : MonoBehaviour
    {
        protected ScriptManager mScriptMgr
        {
            get { return ScriptManager.GetInstance(); }
        }

        protected ResourceManager mResMgr
        {
            get { return mScriptMgr.ResMgr; }
        }
    }
}
