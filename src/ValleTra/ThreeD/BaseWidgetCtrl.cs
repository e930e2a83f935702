using UnityEngine;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// Base of the 3D widget controllers. WidgetCtrlManager loads the prefab AbName/AssetName into
    /// mWidgetObj, then calls OnCreate and drives show, hide, freeze and destroy.
    /// </summary>
    public abstract class BaseWidgetCtrl : IWidgetCtrl
    {
        protected GameObject mWidgetObj;

        public WidgetStatus WidgetStatus { get; set; }
        public WidgetType WidgetType { get; set; }

        public GameObject WidgetObj
        {
            get { return mWidgetObj; }
            set { mWidgetObj = value; }
        }

        /// <summary>
        /// The names are empty by default; a subclass supplies its own bundle and prefab.
        /// </summary>
        public virtual string StatisticsWidgetName { get { return string.Empty; } }
        public virtual string AbName { get { return string.Empty; } }
        public virtual string AssetName { get { return string.Empty; } }
        public virtual bool IsSharedStatusWidgetBetweenPage { get { return false; } }

        // The current page, spelled as the widgets call it.
        protected BasePageCtrl CurrentPageBaesCtrl { get { return PageCtrlManager.GetInstance().CurrentPageBaseCtrl; } }
        protected IPageCtrl CurrentPageCtrl { get { return PageCtrlManager.GetInstance().CurrentPageCtrl; } }
        protected ViewManager ViewMgr { get { return ViewManager.GetInstance(); } }

        public virtual void OnCreate(Navigator nav) { }
        public virtual void OnRefreshData(object data, RequestInfo requestInfo) { }
        // Whether the widget's colliders are off while its page is frozen.
        protected virtual bool FreezesColliders { get { return false; } }

        /// <summary>
        /// Show and hide only toggle the loaded object; an override that skips the base call leaves
        /// it as it was.
        /// </summary>
        public virtual void OnShow(Navigator nav) { mWidgetObj.SetActive(true); }
        public virtual void OnHide(Navigator nav) { mWidgetObj.SetActive(false); }
        /// <summary>
        /// FreezesColliders is false by default, so freezing changes nothing unless a subclass
        /// turns it on.
        /// </summary>
        public virtual void OnFreeze(Navigator nav) { if (FreezesColliders) Util.SetCollider(mWidgetObj, false, false); }
        public virtual void OnUnFreeze(Navigator nav) { if (FreezesColliders) Util.SetCollider(mWidgetObj, true, false); }
        public virtual void OnDestroy(Navigator nav) { }
        public virtual void OnDereferenceTeture(Navigator nav) { }
        public virtual void OnMessage(WidgetMessageData messageData) { }

        protected void NotifyCurrentPageWidgetFrameLoaded()
        {
            // Reports to whichever page is current at the moment of the call.
            CurrentPageBaesCtrl.OnWidgetFrameLoaded(WidgetType);
        }

        protected static MenuButton AddButton(GameObject go, object param, MenuButton.HandleCallBack onSelected)
        {
            // Components are added only when missing, so calling AddButton again on the same
            // object reuses them.
            if (go.GetComponent<VRInteractiveItem>() == null)
            {
                go.AddComponent<VRInteractiveItem>();
            }
            MenuButton button = go.GetComponent<MenuButton>() ?? go.AddComponent<MenuButton>();
            button.SetOnSelected(param, onSelected);
            return button;
        }

        protected void LOG(string msg)
        {
            // Prefixed with the runtime type name so messages from different widget subclasses can
            // be told apart.
            DordatorLog.LogDebugInfo(GetType().Name + ": " + msg);
        }
    }
}
