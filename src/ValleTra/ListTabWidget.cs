/*
 * Drives a paged vertical list of tab names for list-type cards and tells the list widgets which
 * card was picked. A BroadcastShowPage message fills mCardList, and OnShow or a slide-view scroll
 * then calls OnRefreshData, which loads names into the visible page and sets the up/down arrows. A
 * tab click message or an up/down swipe selects a card by name and sends it to the landscape,
 * portrait and square list widgets. The static mCurBtn and LabelAnim are shared by every instance
 * and move the selected button's text.
 */
using System;
using System.Collections.Generic;
using ValleTra.ThreeD;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;
using System.Collections;
using UnityEngine;
using LitJson;

namespace ValleTra
{
    /// <summary>
    /// Paged vertical list of tab names built from list-type cards. Each page shows Labels.Count
    /// names, and mCurIndex is the index of the visible page.
    /// </summary>
    public class ListTabWidget: BaseWidgetCtrl
    {
        public override string AbName
        {
            get
            {
                return "listpagewidget";
            }
        }

        public override string AssetName
        {
            get
            {
                return "listTab";
            }
        }

        /// <summary>
        /// Found lazily in OnCreate; many later calls use it without a null check, so OnCreate must
        /// have found a ListTabWidgetView first.
        /// </summary>
        private ListTabWidgetView mViewer;

        protected List<qv_card_info> mCardList = new List<qv_card_info>();
        protected string mCurrentSelectedTab = string.Empty;
        protected ListTabPage mCurPage;
        protected SlideView mSlideView;
        /// <summary>
        /// Index of the visible page, set by OnScroll and reset to 0 by a fresh OnShow.
        /// </summary>
        protected uint mCurIndex = 0;
        /// <summary>
        /// Static, so every instance shares it; StartLabelAnim and LabelAnim need it set before
        /// they run.
        /// </summary>
        public static ImageButton mCurBtn = null;
        private const float mAnimTime = 0.1f;
        /// <summary>
        /// Target x offset of the selected label's text; LabelAnim multiplies it by the text's x
        /// scale.
        /// </summary>
        public static float mDestLabelXPos;
        public static float mLabelAnimTime = 0;

        protected int mQueryResult = 0;
        /// <summary>
        /// Zero-based index in mCardList of the last tab matched by OnClickTabs; OnClickNextTabs
        /// uses it to stop at the first tab.
        /// </summary>
        protected int mCurrentTabIndex = 0;

        public override void OnCreate(Navigator nav)
        {
            mCurrentTabIndex = 0;

            if (mViewer == null && WidgetObj != null)
            {
                mViewer = WidgetObj.GetComponent<ListTabWidgetView>();
            }

            if (mViewer)
            {
                mSlideView = mViewer.gameObject.GetComponent<SlideView>();
                if (mSlideView)
                {
                    mSlideView.SlideItemName = "Page";
                    mSlideView.mBNeedTrigger = false;
                    mSlideView.MoveFactor = mAnimTime;
                    mSlideView.FadeOutAlpha = 0;
                    // Both count callbacks report the same total, the number of cards kept after
                    // filtering.
                    mSlideView.GetCount += GetTotalCount;
                    mSlideView.GetCountLoaded += GetTotalCount;
                    mSlideView.OnPreScrollCB += OnScroll;
                    mSlideView.IsEnabled = true;
                    mSlideView.SupportDir = SlideDirection.Vertical;
                }

                // Pages[0] and its first button are the starting page and selection; OnShow sets
                // them again when it is not a back navigation.
                mCurPage = mViewer.Pages[0];
                mCurBtn = mCurPage.Buttons[0];

                mViewer.ButtonUp.SetHandleActive(true, OnBtnClick);
                mViewer.ButtonDown.SetHandleActive(false, OnBtnClick);
                mViewer.ButtonUp.SetHandleCancel(true, OnCancelClick);
                mViewer.ButtonDown.SetHandleCancel(false, OnCancelClick);

                // Tab clicks and global swipes arrive through the message service, not through
                // this widget's own buttons.
                VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnClickPosterListTab, OnClickTabs);
                VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnGlobalSwipe, OnGlobalSwipe);
            }
        }


        public override void OnRefreshData(object data, RequestInfo requestInfo)
        {
            mSlideView.gameObject.SetActive(true);

            List<string> names = new List<string>();
            // Starts at the first card of the visible page and passes every later name, not only
            // one page's worth; with 5 labels and mCurIndex 1 the loop starts at card 5.
            for(int i = (int)mCurIndex * mCurPage.Labels.Count; i < mCardList.Count; i++)
            {
                names.Add(mCardList[i].name);
            }

            mCurPage.UpdateContent(names);

            // Arrows are shown only when the cards do not all fit on one page.
            ShowUpDownBtn(mCurPage.Labels.Count < mCardList.Count);

            // With 5 labels and 12 cards: at page 1, 2*5=10<12 so down stays enabled; at page 2,
            // 15<12 is false so down is disabled; up is enabled on any page but the first.
            EnableUpDownButton(mCurIndex != 0, (mCurIndex + 1) * mCurPage.Labels.Count < GetTotalCount());

            NotifyCurrentPageWidgetFrameLoaded();
        }

        public override void OnDestroy(Navigator nav)
        {

        }

        public override void OnFreeze(Navigator nav)
        {
            Util.DisableCollider(mSlideView.gameObject, false);
        }

        public override void OnHide(Navigator nav)
        {
            if (mSlideView)
            {
                mSlideView.gameObject.SetActive(false);
            }
        }

        public override void OnShow(Navigator nav)
        {
            if (mWidgetObj == null)
            {
                return;
            }
            // Coming back to this view keeps the current page and selection; any other show starts
            // over at the first tab of the first page.
            if (nav != null && nav.isBackPreviousView)
            {
                mSlideView.gameObject.SetActive(true);
            }
            else
            {
                if (mCurBtn != null)
                {
                    mCurBtn.OnSelected(false);
                    // Clears the old button's highlight and sets its text back to zero, undoing
                    // the offset LabelAnim gave it.
                    mCurBtn.transform.FindChild("Text").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                }
                mCurPage = mViewer.Pages[0];
                mCurBtn = mCurPage.Buttons[0];

                mCurBtn.OnSelected(true);
                mCurIndex = 0;
                mSlideView.Reset();
                mCurPage.gameObject.SetActive(false);
                OnRefreshData(0, null);
            }

        }

        private void ShowUpDownBtn(bool show)
        {
            mViewer.ButtonDown.gameObject.SetActive(show);
            mViewer.ButtonUp.gameObject.SetActive(show);
        }

        private void EnableUpDownButton(bool upEnable, bool downEnable)
        {
            Util.SetCollider(mViewer.ButtonUp.gameObject, upEnable, false);
            Util.SetCollider(mViewer.ButtonDown.gameObject, downEnable, false);

            mViewer.ButtonDown.SetEnable(downEnable);
            mViewer.ButtonUp.SetEnable(upEnable);
        }

        public override void OnUnFreeze(Navigator nav)
        {
            Util.EnableCollider(mSlideView.gameObject, false);

            // After the colliders come back, the arrows are set again from the current page so
            // they match the paging limits.
            EnableUpDownButton(mCurIndex != 0, (mCurIndex + 1) * mCurPage.Labels.Count < GetTotalCount());
        }

        public override void OnMessage(WidgetMessageData messageData)
        {
            LOG(messageData.messageKey + " data:" + messageData.param); 
            if (messageData.messageKey == WidgetMessageKey.WidgetNetError) 
            { 
                // A network error hides the list only when nothing has loaded, so a list that is
                // already filled stays visible.
                if (mCardList.Count == 0)
                {
                    this.OnHide(null);
                }
            } 
            else if (messageData.messageKey == WidgetMessageKey.BroadcastShowPage)
            {
                // Each broadcast replaces the whole list with the cards whose module is in
                // CardUtils.mListPageModule.
                mCardList.Clear();
                List<qv_card_info> list = messageData.param as List<qv_card_info>;
                if(list!=null)
                {
                    int count = 0;
                    foreach (var info in list)
                    { 
                        if(CardUtils.mListPageModule.Contains(info.module))
                        { 
                            // The counter goes up before the check, so the 21st matching card ends
                            // the loop and at most 20 are kept.
                            if(++count > 20)//限制20个专辑
                            {
                                break;
                            }
                            mCardList.Add(info);
                            // Clearing the selection means the next OnClickTabs call is not
                            // skipped as a repeat of an older selection.
                            mCurrentSelectedTab = string.Empty;
                        }
                    }
                    if(mCardList.Count != 0)
                    {
                        // The widget is shown only when at least one card matched.
                        CurrentPageBaesCtrl.ShowWidget(WidgetType.ListTab, null, WidgetType.None);
                    }
                }
            }
            else if (messageData.messageKey == WidgetMessageKey.RetryLoad)
            {
                // Error code 11 is shown when there is no network, and code 0 when there is
                // network but no cards.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    ShowNetWorkErrorPanel(11);
                }
                else if(mCardList == null || mCardList.Count == 0)
                {
                    ShowNetWorkErrorPanel(0);
                }
                else
                {
                    WidgetObj.SetActive(true);
                    // With cards already loaded, retry makes the widget visible again and sends
                    // the current selection to the list widgets once more.
                    OnClickTabs(mCurrentSelectedTab);
                }
            }
        }

        private uint GetTotalCount()
        {
            return (uint)mCardList.Count;
        }

        /// <summary>
        /// The slide view passes the index of the page it is about to show. That
        /// value becomes the new mCurIndex for the paging checks.
        /// </summary>
        protected void OnScroll(SlideView.SlidePanel panel, uint startIndex)
        {
            mCurIndex = startIndex;
            mCurPage = (ListTabPage)panel;
            OnRefreshData(0, null);
        }

        protected void OnBtnClick(object param)
        {
            // Starts a repeating scroll on the slide view; it keeps running until OnCancelClick
            // stops it.
            mSlideView.StartCoroutine(OnActiveClick((bool)param));
        }

        protected IEnumerator OnActiveClick(bool down)
        {
            while(true)
            {
                // Scrolls once every 1.5 seconds, with no limit, for as long as the button is
                // held.
                yield return new WaitForSeconds(1.5f);
                if (down)
                {
                    mSlideView.OnButtonClick(VRInput.SwipeDirection.DOWN);
                }
                else
                {
                    mSlideView.OnButtonClick(VRInput.SwipeDirection.UP);
                }

            }
        }

        protected void OnCancelClick(object param)
        {
            // Stops every coroutine on the slide view, which ends the OnActiveClick loop.
            mSlideView.StopAllCoroutines();
        }

        private void OnClickTabs(object msg)
        {
            string tabName = (string)msg;
            // Selecting the tab that is already selected does nothing.
            if(mCurrentSelectedTab.Equals(tabName))
            {
                return;
            }
            mCurrentSelectedTab = tabName;
            // An empty name selects the first card.
            if (mCurrentSelectedTab == string.Empty && mCardList.Count > 0)
            {
                mCurrentSelectedTab = mCardList[0].name;
            }
            int count = 0;
            foreach (var info in mCardList)
            {
                // The post-increment leaves mCurrentTabIndex zero-based, while count becomes the
                // one-based position passed to the statistics call.
                mCurrentTabIndex = count++;
                // Matches on a substring and stops at the first card whose name contains the
                // selected text.
                if (info.name.Contains(mCurrentSelectedTab) )
                {
                    CurrentPageBaesCtrl.SendMessageToWidget(WidgetType.LandscapeList,
                    new WidgetMessageData(WidgetType.ListTab, WidgetMessageKey.ListTabClick, info));

                    CurrentPageBaesCtrl.SendMessageToWidget(WidgetType.PortraitList,
                    new WidgetMessageData(WidgetType.ListTab, WidgetMessageKey.ListTabClick, info));

                    CurrentPageBaesCtrl.SendMessageToWidget(WidgetType.SquareList,
                    new WidgetMessageData(WidgetType.ListTab, WidgetMessageKey.ListTabClick, info));

                    VRServiceManager.GetStatisticService().OnRseatPositionClick(CurrentPageCtrl.StatisticsPageName, info.block, "vr_tab",
                                 count.ToString(), "home", string.Empty);

                    NotifyCurrentPageWidgetFrameLoaded();

                    break;
                }                                     
            }
        }

        private void OnClickNextTabs(bool next)
        {
            int index = next ? mCurrentTabIndex + 1 : mCurrentTabIndex - 1;
            // Stops at the first tab going back, or at the page's last data item going forward;
            // the computed index is only used for the first check.
            if ((index < 0 && !next) || (mCurPage.mCurrentIndex >= mCurPage.mDataCount - 1 && next))
            {
                return;
            }

            // From the last label on the page, it slides up a page and then clicks the first
            // label.
            if (next && mCurPage.mCurrentIndex >= mCurPage.Labels.Count - 1)
            {
                mSlideView.OnButtonClick(VRInput.SwipeDirection.UP);
                VRServiceManager.GetTimerService().RegisterTimer(new TimerOut(() =>
                {
                    // The lambda reads mCurPage when the timer fires, so it clicks on the page
                    // that OnScroll set after the slide.
                    mCurPage.OnClick(0);
                }, 500));
            }
            else if (!next && mCurPage.mCurrentIndex == 0)
            {
                mSlideView.OnButtonClick(VRInput.SwipeDirection.DOWN);
                VRServiceManager.GetTimerService().RegisterTimer(new TimerOut(() =>
                {
                    // Going back from the first label slides down a page and then selects that
                    // page's last label.
                    mCurPage.OnClick(mCurPage.Labels.Count - 1);
                }, 500));
            }
            else
            {
                mCurPage.OnClick(next ? mCurPage.mCurrentIndex + 1 : mCurPage.mCurrentIndex - 1);
            }
        }

        public static void StartLabelAnim()
        {
            // Restarts the timer so each animation runs the full mAnimTime from offset zero.
            mLabelAnimTime = 0;
            mCurBtn.StartCoroutine(LabelAnim());
        }

        public static IEnumerator LabelAnim()
        {
            while(true)
            {
                mLabelAnimTime += Time.deltaTime;
                RectTransform rt = mCurBtn.transform.FindChild("Text").GetComponent<RectTransform>();
                
                if (mLabelAnimTime >= mAnimTime)
                {
                    // The last frame puts the text exactly on the target and ends the coroutine.
                    rt.anchoredPosition = new Vector2(mDestLabelXPos * rt.localScale.x, rt.anchoredPosition.y);
                    yield break;
                }
                else
                {
                    // Moves the text in a straight line; after 0.05 s of the 0.1 s animation it is
                    // halfway, at mDestLabelXPos * scale * 0.5.
                    rt.anchoredPosition = new Vector2(mDestLabelXPos * rt.localScale.x * (mLabelAnimTime / mAnimTime), rt.anchoredPosition.y);
                }
                yield return null;
            }
        }

        private void ShowNetWorkErrorPanel(int errorCode)
        {
            AbnormalTip.AbnormalTipParam param = new AbnormalTip.AbnormalTipParam(errorCode);
            CurrentPageBaesCtrl.ShowWidget(WidgetType.AbNormalTip, param, WidgetType.None);
        }

        private void OnGlobalSwipe(object dir)
        {
            // An up swipe selects the next tab and a down swipe the previous one; other directions
            // are ignored.
            switch((VRInput.SwipeDirection) dir)
            {
                case VRInput.SwipeDirection.UP:
                    OnClickNextTabs(true);
                    break;

                case VRInput.SwipeDirection.DOWN:
                    OnClickNextTabs(false);
                    break;
            }

        }
    }
}
