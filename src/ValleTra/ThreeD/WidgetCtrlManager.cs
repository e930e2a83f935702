using System;
using System.Collections.Generic;
using UnityEngine;
using ValleTra.ThreeD.BottomNavBar;
using ValleTra.ThreeD.Widgets;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// Creates the widget controllers by WidgetType, one per page (one in all for widgets shared
    /// between pages), loads their prefabs, keeps their WidgetStatus and passes them messages and
    /// data. A message or data for a widget still loading is delivered once it is created.
    /// </summary>
    public class WidgetCtrlManager
    {
        // WidgetType -> controller class. Widget classes written later add their entry here.
        private static readonly Dictionary<WidgetType, Type> sCtrlTable = new Dictionary<WidgetType, Type>
        {
            { WidgetType.BottomNavBar, typeof(BottomNavBarWidgetCtrl) },
            { WidgetType.LeftRecommend, typeof(LeftRecommendCardWidget) },
            { WidgetType.LandscapeList, typeof(LandscapeListWidget) },
            { WidgetType.ListTab, typeof(ListTabWidget) },
            { WidgetType.PrimaryHistory, typeof(PrimaryHistoryCtrl) },
            { WidgetType.DebugWidget, typeof(DebugPanelWidget) },
            { WidgetType.DetailPageBlank, typeof(DetailBlankWidget) },
            { WidgetType.VoiceBarrage, typeof(VoiceBarrageWidget) },
            { WidgetType.PrimaryRecommend, typeof(PrimaryRecommendWidget) },
            { WidgetType.HistoryList, typeof(HistoryListWidget) },
            { WidgetType.AbNormalTip, typeof(ValleTra.AbnormalTip) },
            { WidgetType.LocalVideoList, typeof(LocalVideoWidget) },
            { WidgetType.DownloadIndex, typeof(DownloadPanelWidgetAnthology) },
            { WidgetType.DownloadPlay, typeof(DownloadPanelWidgetAnthology) },
            { WidgetType.VideoPlay, typeof(VideoPlayWidgetCtrl) },
            { WidgetType.VideoPlayGuide, typeof(GuideWidgetController) },
            { WidgetType.PlayLeftLabel, typeof(PlayLikeListWidget) },
            { WidgetType.PlayRightLabel, typeof(PlayRightLabelWidget) },
            { WidgetType.RightRecommend, typeof(RightRecommendCardWidget) },
            { WidgetType.GiftGiving, typeof(GiftGivingWidget) },
        };

        /// <summary>
        /// One entry per key. pending holds the deliveries queued while the widget is Creating.
        /// showAfterCreate decides whether the loaded widget is shown or hidden.
        /// </summary>
        private class WidgetEntry
        {
            public IWidgetCtrl ctrl;
            public Navigator nav;
            public bool showAfterCreate;
            public readonly List<Action<IWidgetCtrl>> pending = new List<Action<IWidgetCtrl>>();
        }

        private static WidgetCtrlManager mInstance;
        /// <summary>
        /// Keyed by page and type. A widget whose IsSharedStatusWidgetBetweenPage is true is stored
        /// once, under PageType.None. Destroyed entries stay here with status Destroy until
        /// ShowWidget replaces them.
        /// </summary>
        private readonly Dictionary<(PageType, WidgetType), WidgetEntry> mWidgets = new Dictionary<(PageType, WidgetType), WidgetEntry>();
        /// <summary>
        /// Created with the first loaded widget and kept across scene loads.
        /// </summary>
        private GameObject mRoot;

        public static WidgetCtrlManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new WidgetCtrlManager();
            }
            return mInstance;
        }

        private static PageType CurrentPage { get { return PageCtrlManager.GetInstance().CurrentPage; } }

        /// <summary>
        /// None when neither the current page nor the shared slot holds this type.
        /// </summary>
        public WidgetStatus GetWidgetStatus(WidgetType widgetType)
        {
            WidgetEntry entry = Find(CurrentPage, widgetType);
            return entry != null ? entry.ctrl.WidgetStatus : WidgetStatus.None;
        }

        public void SendMessageToWidget(WidgetType widgetType, WidgetMessageData messageData)
        {
            SendMessageToWidget(CurrentPage, widgetType, messageData);
        }

        public void HideWidget(WidgetType widgetType)
        {
            WidgetEntry entry = Find(CurrentPage, widgetType);
            if (entry != null)
            {
                Hide(entry, null);
            }
        }

        public void ShowWidget(PageType pageType, WidgetType widgetType, Navigator nav, bool show)
        {
            WidgetEntry entry = Find(pageType, widgetType);
            WidgetStatus status = entry != null ? entry.ctrl.WidgetStatus : WidgetStatus.None;
            // A missing, failed or destroyed widget gets a new controller, which replaces the old
            // entry under the same key. With show false it is created hidden.
            if (status == WidgetStatus.None || status == WidgetStatus.Destroy)
            {
                Type type;
                if (!sCtrlTable.TryGetValue(widgetType, out type))
                {
                    // A type missing from sCtrlTable is ignored without a log.
                    return;
                }
                IWidgetCtrl ctrl = (IWidgetCtrl)Activator.CreateInstance(type);
                entry = new WidgetEntry { ctrl = ctrl, nav = nav, showAfterCreate = show };
                entry.ctrl.WidgetType = widgetType;
                // The key is decided by the new controller, so for a shared widget the pageType
                // passed in does not matter.
                mWidgets[(entry.ctrl.IsSharedStatusWidgetBetweenPage ? PageType.None : pageType, widgetType)] = entry;
                Create(entry);
                return;
            }
            // With show false, a widget that already exists is left in whatever state it is in.
            if (!show)
            {
                return;
            }
            // The newest nav is kept, so a widget still loading is shown with the last nav it was
            // given.
            entry.nav = nav;
            if (status == WidgetStatus.Creating)
            {
                entry.showAfterCreate = true;
                return;
            }
            // OnShow also runs for a widget that is already shown or frozen. A frozen widget keeps
            // the status Freeze.
            entry.ctrl.OnShow(nav);
            if (status == WidgetStatus.Hide)
            {
                entry.ctrl.WidgetStatus = WidgetStatus.Show;
            }
        }

        public void SendMessageToWidget(PageType pageType, WidgetType widgetType, WidgetMessageData messageData)
        {
            Deliver(pageType, widgetType, ctrl => ctrl.OnMessage(messageData));
        }

        public void RefreshWidgetData(PageType pageType, WidgetType widgetType, object data, RequestInfo requestInfo)
        {
            Deliver(pageType, widgetType, ctrl => ctrl.OnRefreshData(data, requestInfo));
        }

        /// <summary>
        /// Hides the page's widgets, and the shared ones that the next page does not list.
        /// </summary>
        public void HidePageWidgets(PageType pageType, Navigator nav, List<WidgetInfo> nextPageWidgets)
        {
            foreach (var pair in new List<KeyValuePair<(PageType, WidgetType), WidgetEntry>>(mWidgets))
            {
                // A shared widget is hidden unless the next page lists its type. A null list hides
                // every shared widget.
                if (pair.Key.Item1 == pageType || (pair.Key.Item1 == PageType.None && (nextPageWidgets == null || !nextPageWidgets.Exists(info => info.widgetType == pair.Key.Item2))))
                {
                    Hide(pair.Value, nav);
                }
            }
        }

        public void FreezePageWidgets(PageType pageType, Navigator nav, bool freeze)
        {
            foreach (var pair in new List<KeyValuePair<(PageType, WidgetType), WidgetEntry>>(mWidgets))
            {
                IWidgetCtrl ctrl = pair.Value.ctrl;
                // Shared widgets are frozen and unfrozen together with the page. Only Show and
                // Freeze swap; every other status is left untouched.
                if (pair.Key.Item1 != pageType && pair.Key.Item1 != PageType.None)
                {
                    continue;
                }
                if (freeze && ctrl.WidgetStatus == WidgetStatus.Show)
                {
                    ctrl.OnFreeze(nav);
                    ctrl.WidgetStatus = WidgetStatus.Freeze;
                }
                else if (!freeze && ctrl.WidgetStatus == WidgetStatus.Freeze)
                {
                    ctrl.OnUnFreeze(nav);
                    ctrl.WidgetStatus = WidgetStatus.Show;
                }
            }
        }

        public void DestroyPageWidgets(PageType pageType, Navigator nav)
        {
            foreach (var pair in new List<KeyValuePair<(PageType, WidgetType), WidgetEntry>>(mWidgets))
            {
                // Only widgets keyed to this page are destroyed. Shared widgets survive.
                if (pair.Key.Item1 == pageType)
                {
                    Destroy(pair.Value, nav);
                }
            }
        }

        public void DestroyAllWidgets(Navigator nav)
        {
            foreach (WidgetEntry entry in new List<WidgetEntry>(mWidgets.Values))
            {
                Destroy(entry, nav);
            }
        }

        private WidgetEntry Find(PageType pageType, WidgetType widgetType)
        {
            WidgetEntry entry;
            // An entry for the page wins over a shared entry of the same type.
            if (mWidgets.TryGetValue((pageType, widgetType), out entry) || mWidgets.TryGetValue((PageType.None, widgetType), out entry))
            {
                return entry;
            }
            return null;
        }

        private void Deliver(PageType pageType, WidgetType widgetType, Action<IWidgetCtrl> action)
        {
            WidgetEntry entry = Find(pageType, widgetType);
            WidgetStatus status = entry != null ? entry.ctrl.WidgetStatus : WidgetStatus.None;
            // A widget still loading queues the delivery. A missing, failed or destroyed widget
            // drops it. A widget that is hidden, shown or frozen gets it at once.
            if (status == WidgetStatus.Creating)
            {
                entry.pending.Add(action);
            }
            else if (status != WidgetStatus.None && status != WidgetStatus.Destroy)
            {
                action(entry.ctrl);
            }
        }

        private void Create(WidgetEntry entry)
        {
            IWidgetCtrl ctrl = entry.ctrl;
            // Set before loading, so calls made during the load are queued or only flag the widget
            // instead of creating it twice.
            ctrl.WidgetStatus = WidgetStatus.Creating;
            // A widget with no bundle or asset name gets an empty object named after its type, set
            // up at once without a load.
            if (string.IsNullOrEmpty(ctrl.AbName) || string.IsNullOrEmpty(ctrl.AssetName))
            {
                OnPrefabLoaded(entry, ctrl, new GameObject(ctrl.WidgetType.ToString()));
                return;
            }
            ScriptManager.GetInstance().ResMgr.LoadPrefab(ctrl.AbName, ctrl.AssetName, objs =>
            {
                // The load finished after the widget was destroyed or replaced, so the result is
                // dropped.
                if (entry.ctrl != ctrl || ctrl.WidgetStatus != WidgetStatus.Creating)
                {
                    return;
                }
                GameObject prefab = objs != null && objs.Length > 0 ? objs[0] as GameObject : null;
                if (prefab == null)
                {
                    DordatorLog.LogError("WidgetCtrlManager: no prefab " + ctrl.AbName + "/" + ctrl.AssetName + " for " + ctrl.WidgetType);
                    // After a failed load the status returns to None, so the next ShowWidget
                    // creates the widget anew. Queued deliveries are dropped.
                    ctrl.WidgetStatus = WidgetStatus.None;
                    entry.pending.Clear();
                    return;
                }
                GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                go.name = ctrl.AssetName;
                OnPrefabLoaded(entry, ctrl, go);
            });
        }

        private void OnPrefabLoaded(WidgetEntry entry, IWidgetCtrl ctrl, GameObject go)
        {
            if (mRoot == null)
            {
                mRoot = new GameObject("ThreeDWidgets");
                UnityEngine.Object.DontDestroyOnLoad(mRoot);
            }
            // worldPositionStays false keeps the prefab's local transform under the root.
            go.transform.SetParent(mRoot.transform, false);
            ctrl.WidgetObj = go;
            // OnCreate runs with WidgetObj already set, and always before the first OnShow or
            // OnHide.
            ctrl.OnCreate(entry.nav);
            if (entry.showAfterCreate)
            {
                ctrl.OnShow(entry.nav);
                ctrl.WidgetStatus = WidgetStatus.Show;
            }
            else
            {
                ctrl.OnHide(entry.nav);
                ctrl.WidgetStatus = WidgetStatus.Hide;
            }
            // Queued deliveries run after the show or hide, in the order they were queued. The
            // list is copied first, so an action that destroys the widget, which clears pending,
            // cannot break the loop.
            List<Action<IWidgetCtrl>> pending = new List<Action<IWidgetCtrl>>(entry.pending);
            entry.pending.Clear();
            foreach (Action<IWidgetCtrl> action in pending)
            {
                action(ctrl);
            }
        }

        private void Hide(WidgetEntry entry, Navigator nav)
        {
            WidgetStatus status = entry.ctrl.WidgetStatus;
            // A widget still loading only drops its pending show, and is created hidden.
            if (status == WidgetStatus.Creating)
            {
                entry.showAfterCreate = false;
            }
            else if (status == WidgetStatus.Show || status == WidgetStatus.Freeze)
            {
                entry.ctrl.OnHide(nav);
                entry.ctrl.WidgetStatus = WidgetStatus.Hide;
            }
        }

        private void Destroy(WidgetEntry entry, Navigator nav)
        {
            IWidgetCtrl ctrl = entry.ctrl;
            WidgetStatus status = ctrl.WidgetStatus;
            // Queued deliveries are dropped even when there is nothing to destroy.
            entry.pending.Clear();
            if (status == WidgetStatus.None || status == WidgetStatus.Destroy)
            {
                return;
            }
            ctrl.WidgetStatus = WidgetStatus.Destroy;
            // A widget still loading has no object and gets no OnDestroy. Setting the status to
            // Destroy makes the load callback drop its result.
            if (status != WidgetStatus.Creating)
            {
                // The object is taken before OnDestroy, so it is still destroyed if OnDestroy
                // clears WidgetObj.
                GameObject go = ctrl.WidgetObj;
                ctrl.OnDestroy(nav);
                ctrl.WidgetObj = null;
                if (go != null)
                {
                    UnityEngine.Object.Destroy(go);
                }
            }
        }
    }
}
