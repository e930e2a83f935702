/*
 * Drives a placeholder page that shows either a loading spinner or a network-error panel with a
 * retry button. OnCreate attaches a DetailBlankViewer to the widget object and subscribes to the
 * retry click, and OnDestroy removes that subscription. OnShow reads a DetailBlankParam,
 * optionally reparents the widget, and applies the page type. OnMessage switches between loading
 * and error while the page is visible. Retry clicks are forwarded to whichever OnRetry callback
 * the latest parameter supplied, and freezing disables the retry button's collider.
 */
using System;
using UnityEngine;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// Carries what OnShow and OnMessage read: the page type, the source, an optional parent object
    /// and the retry callback.
    /// </summary>
    public class DetailBlankParam
    {
        public DetailBlankPageSource mSource;
        public DetailBlankPageType mPageType;
        public GameObject mRoot;
        public Action OnClickRetryButton;
        public DetailBlankParam()
        { }

        /// <summary>
        /// When the action is left as null, a retry click does nothing.
        /// </summary>
        public DetailBlankParam(DetailBlankPageSource source, DetailBlankPageType type, GameObject root, Action action = null)
        {
            mSource   = source;
            mPageType = type;
            mRoot     = root;
            OnClickRetryButton = action;


        }
    }
    public class DetailBlankWidget : BaseWidgetCtrl
    {  
        /// <summary>
        /// Set in OnCreate. OnFreeze, OnUnFreeze, OnMessage and SetUpUI all dereference it, so they
        /// need OnCreate to have run first.
        /// </summary>
        private DetailBlankViewer mViewer;
        /// <summary>
        /// OnHide sets this to TypeNone. With TypeNone, SetUpUI leaves the loading and error
        /// children as they were.
        /// </summary>
        private DetailBlankPageType mPageType = DetailBlankPageType.TypeNetworkError;
        private DetailBlankPageSource mPageSource;
        public Action OnRetry;
        public bool IsFreeze = false; //是否冻结

        public override string AbName
        {
            get { return "2.0_detail_page";}
        }
        public override string AssetName
        {
            get { return "blank"; }
        }


        public override void OnCreate(Navigator nav)
        {
            // When mWidgetObj is active, AddComponent runs the viewer's Awake at once, so
            // RetryItem is already filled when InitController subscribes to it.
            mViewer = mWidgetObj.AddComponent<DetailBlankViewer>();
            InitController(); 
            
        }

        public override void OnRefreshData(object data , RequestInfo requestInfo)
        {
            
        }

        public override void OnDestroy(Navigator nav)
        {
            ReleaseController();

            // Only the reference is dropped here. The GameObject itself is not destroyed by this
            // method.
            if (mWidgetObj != null)
            {
                mWidgetObj = null;
            }
        }

        public override void OnFreeze(Navigator nav)
        {
            IsFreeze = true;
            // With the collider off, raycasts no longer hit the retry item, so it cannot be gazed
            // at or clicked while the widget is frozen.
            mViewer.RetryButton.GetComponent<BoxCollider>().enabled = false;
        }

        public override void OnHide(Navigator nav)
        {
            mWidgetObj.SetActive(false);
            // Source and type stay at None until the next OnShow supplies new values.
            mPageSource = DetailBlankPageSource.SourceNone;
            mPageType = DetailBlankPageType.TypeNone;
        }

        public override void OnShow(Navigator nav)
        {
            // A null param also fails the "is" test, so any missing or foreign parameter returns
            // here and leaves the previous state and visibility unchanged.
            if (!(nav.param is DetailBlankParam))
            {
                return;
            }
            DetailBlankParam param = (DetailBlankParam)nav.param;
            if (param == null)
            {
                Debug.LogError("DetailBlankWidget: invalid OnShow parameter.");
                return;
            }
            mPageType   = param.mPageType;
            mPageSource = param.mSource;               
            OnRetry = param.OnClickRetryButton;

            GameObject mRoot = param.mRoot;


            // When a root is given, the widget is moved under it, placed at its origin and given
            // no rotation. Without a root, the widget stays where it was.
            if (mRoot != null)
            {
                mWidgetObj.transform.SetParent(mRoot.transform);
                mWidgetObj.transform.localPosition = new Vector3(0, 0, 0);
                mWidgetObj.transform.localRotation = Quaternion.identity;
            }           

            mWidgetObj.SetActive(true);

            // The UI is set up after the object is activated, so the spinner is started on an
            // active object.
            SetUpUI();

        }

        public override void OnUnFreeze(Navigator nav)
        {
            IsFreeze = false;
            mViewer.RetryButton.GetComponent<BoxCollider>().enabled = true;
        }

        public override void OnMessage(WidgetMessageData messageData)
        {
            // Switching to the error state replaces the retry callback only if the message carries
            // a DetailBlankParam. Otherwise the previous OnRetry is kept.
            if (messageData.messageKey == WidgetMessageKey.DetailBlankToNetworkError)
            {
                mPageType = DetailBlankPageType.TypeNetworkError;
                mViewer.Blank.SetActive(true);
                mViewer.Loading.SetActive(false);

                if (messageData.param != null && messageData.param is DetailBlankParam)
                {
                    DetailBlankParam param = (DetailBlankParam)messageData.param;
                    OnRetry = param.OnClickRetryButton;
                }
            }
            else if (messageData.messageKey == WidgetMessageKey.DetailBlankToLoading)
            {
                mPageType = DetailBlankPageType.TypeLoading;
                mViewer.Blank.SetActive(false);
                mViewer.Loading.SetActive(true);
                mViewer.Loading.GetComponent<DetailBlankLoading>().StartRotate();
                // Clearing the callback means that a later error message without a param leaves
                // retry doing nothing, rather than running a stale action.
                OnRetry = null;
            }
        }

        private void SetUpUI()
        {
            // Only TypeLoading and TypeNetworkError change what is shown. Any other type leaves
            // both children as they are.
            if (mPageType == DetailBlankPageType.TypeLoading)
            {
                mViewer.Blank.SetActive(false);
                mViewer.Loading.SetActive(true);
                mViewer.Loading.GetComponent<DetailBlankLoading>().StartRotate();
            }

            else if (mPageType == DetailBlankPageType.TypeNetworkError)
            {
                mViewer.Blank.SetActive(true);
                mViewer.Loading.SetActive(false);
            }
        }

        private void InitController()
        {
            // Subscribed once in OnCreate and removed in ReleaseController from OnDestroy, so the
            // handler is attached at most once per widget life.
            mViewer.RetryItem.OnClick += RetryOnClick;           
        }

        private void ReleaseController()
        {
            mViewer.RetryItem.OnClick -= RetryOnClick;
        }

        private void RetryOnClick()
        {
            // OnRetry is read at click time, so the callback set most recently by OnShow or
            // OnMessage is the one that runs.
            if (OnRetry != null)
            {
                OnRetry();
            }
        }

    }
}
