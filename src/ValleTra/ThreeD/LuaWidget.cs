/*
 * Base for 3D widgets whose UI is driven by a Lua script. LoadLuaEntryFile makes sure the Lua
 * script manager is initialized, then loads the LuaEntry text from bundle AbName, runs it under
 * mLuaName and calls the OnLoadLuaEntry hook. CreateLuaUI attaches a LuaUI child to WidgetObj;
 * show and hide toggle WidgetObj and forward to that LuaUI. OnCreate and OnDestroy pair the
 * registration of a CDN download listener that calls DownLoadWidgetBundleCallback once this
 * widget's bundle arrives.
 */
using System;
using UnityEngine;

namespace ValleTra.ThreeD
{
    public abstract class LuaWidget : BaseWidgetCtrl
    {
        //luaUI --lua的GameObject和MonoBehaviour挂载在一起
        protected LuaUI mLuaUI;

        //lua脚本名称
        protected string mLuaName = string.Empty;

        //lua脚本是否准备好
        private bool mMainfestLoaded;
        /// <summary>
        /// Set only in OnDownLoadCompleted and never reset, so once true it stays true.
        /// </summary>
        private bool mBundleLoaded;

        /// <summary>
        /// Empty by default; subclasses return the entry asset name, e.g. "Home.bytes", which
        /// DoLoadLuaEntry turns into mLuaName "Home".
        /// </summary>
        public virtual string LuaEntry
        {
            get
            {
                return string.Empty;
            }
        }

        public override void OnCreate(Navigator nav)
        {
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnCDNResDownLoadCompleted, OnDownLoadCompleted);
        }

        /// <summary>
        /// 加载Lua脚本入口文件
        /// </summary>
        public void LoadLuaEntryFile()
        {
            // When the manager is not ready, loading is deferred to the Initialize callback
            // instead of being skipped.
            if (ScriptManager.GetInstance().LuaScriptMgr.IsInitialized)
            {
                DoLoadLuaEntry();
            }
            else
            {
                ScriptManager.GetInstance().LuaScriptMgr.Initialize(() =>
                {
                    DoLoadLuaEntry();
                });
            }
        }

        private void DoLoadLuaEntry()
        {
            DordatorLog.LogKeyInfo("----LoadLuaEntryFile---");
            ScriptManager.GetInstance().ResMgr.LoadText(AbName, LuaEntry, delegate(UnityEngine.Object[] objs)
            {
                // If the first loaded object is not a TextAsset, nothing runs and OnLoadLuaEntry
                // is not called.
                TextAsset textAsset = objs[0] as TextAsset;

                if (textAsset != null)
                {
                    mLuaName = LuaEntry.Replace(".bytes", string.Empty);

                    ScriptManager.GetInstance().LuaScriptMgr.DoFile(textAsset.bytes, mLuaName);

                    OnLoadLuaEntry();
                }
            }
            );
        }

        protected virtual void OnLoadLuaEntry()
        {
            DordatorLog.LogKeyInfo("----OnLoadLuaEntry---");
        }

        /// <summary>
        /// 创建绑定Lua的UI组件
        /// </summary>
        protected void CreateLuaUI()
        {
            // Creates the child only once; it sits at the widget origin with identity rotation and
            // unit scale, and needs WidgetObj to exist.
            if (mLuaUI == null)
            {
                GameObject go = new GameObject(mLuaName);
                go.transform.parent = WidgetObj.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;

                mLuaUI = go.AddComponent<LuaUI>();
            }
        }

        public override void OnShow(Navigator nav)
        {
            if (!WidgetObj.activeSelf)
            {
                WidgetObj.SetActive(true);
            }

            if (mLuaUI != null)
            {
                mLuaUI.OnShow();
            }
        }

        public override void OnHide(Navigator nav)
        {
            if (WidgetObj.activeSelf)
            {
                WidgetObj.SetActive(false);
            }

            if (mLuaUI != null)
            {
                mLuaUI.OnHide();
            }
        }

        public override void OnDestroy(Navigator nav)
        {
            // Only the reference is dropped here; the listener from OnCreate is removed next.
            mLuaUI = null;

            VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnCDNResDownLoadCompleted, OnDownLoadCompleted);
        }

        /// <summary>
        /// 远程下载图标回调
        /// </summary>
        protected virtual void DownLoadWidgetBundleCallback()
        {
            
        }

        private void OnDownLoadCompleted(System.Object obj)
        {
            if (obj == null)
            {
                return;
            }

            if (!(obj is string))
            {
                return;
            }
            string result = (string) obj;

            // Example: AbName "icons" and result "cdn/icons.unity3d" set the flag; because it is
            // sticky, any later completion message also triggers the callback.
            if (result.Contains(AbName)  && result.EndsWith(".unity3d"))
            {
                mBundleLoaded = true;
            }

            if (mBundleLoaded)
            {
                DownLoadWidgetBundleCallback();
            }
        }
    }
}
