// Stand-in for the Lua runtime host behind ScriptManager.LuaScriptMgr, handing on to MoonSharp.
using System;
using System.Text;
using MoonSharp.Interpreter;

namespace LuaInterface
{
    public class LuaScriptMgr
    {
        Script mScript;

        public bool IsInitialized
        {
            get { return mScript != null; }
        }

        public void Initialize(Action onDone)
        {
            if (mScript == null)
            {
                mScript = new Script(CoreModules.Preset_SoftSandbox);
                mScript.Options.DebugPrint = s => UnityEngine.Debug.Log("[lua] " + s);
            }
            if (onDone != null)
            {
                onDone();
            }
        }

        public void DoFile(byte[] code, string name)
        {
            if (mScript == null)
            {
                throw new InvalidOperationException("LuaScriptMgr.DoFile before Initialize");
            }
            string text = new UTF8Encoding(false).GetString(code).TrimStart('\uFEFF');
            try
            {
                mScript.DoString(text, null, name);
            }
            catch (InterpreterException ex)
            {
                UnityEngine.Debug.LogError("[lua] " + ex.DecoratedMessage);
            }
        }
    }
}
