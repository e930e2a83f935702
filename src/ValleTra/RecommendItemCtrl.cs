/*
 * Drives one recommendation poster card. Awake finds or adds the RecommendCardItemView, wires its
 * play, download and hover callbacks, attaches a PosterEffect, and records the card's starting
 * transform and placeholder texture. UpdateContent then binds an album: it cuts the title to one
 * and two widths of the title box, requests the poster image asynchronously, and sets the corner
 * marks and the stage label. Hovering restores the starting transform, shows buttons chosen from
 * the album flags and shows the longer title; leaving hides them again. Play and download clicks
 * open another view or widget and report a position click with the page name, card block and
 * poster index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using ValleTra.ThreeD;
using ValleTra.ThreeD.Widgets;

namespace ValleTra
{
    public class RecommendItemCtrl : MonoBehaviour
    {
        /// <summary>
        /// Read in Awake to pick the placeholder size and text background heights, and in SetPoster
        /// to pick the Portrait or Landscape image. It must be set before Awake, for example in the
        /// inspector, for the placeholder to match.
        /// </summary>
        public bool IsPortraitPoster = false;

        /// <summary>
        /// Overwritten in Awake with the RecommendCardItemView found on or added to this same
        /// GameObject, so a value assigned in the inspector to another object's view is not kept.
        /// </summary>
        public RecommendCardItemView mItemView;

        /// <summary>
        /// Set only by UpdateContent. OnOver, the click handlers and every Set* method read it, so
        /// they need UpdateContent to have run first.
        /// </summary>
        protected UiAlbumAbstract mCurAlbumAbs;

        protected bool m_QueriedAlbumInfo = false;

        protected bool m_IsClickDownload = false;

        /// <summary>
        /// Placeholder texture from the texture cache. It is shown until the poster arrives and is
        /// restored by ClearCard.
        /// </summary>
        protected Texture mDefauleTex = null;
        /// <summary>
        /// Disabled-state sprites for the download button, swapped into DownloadBtn.DisableText by
        /// the download status callback in SetButtonVisible.
        /// </summary>
        protected Sprite mDownloadingTex = null;
        protected Sprite mDownloadedTex = null;
        protected Sprite mDownloadFailedTex = null;
        /// <summary>
        /// Last status reported by DownloadEntryUtil.GetDownloadStatus. It is written inside the
        /// deferred event action, not when SetButtonVisible returns.
        /// </summary>
        protected DownloadIconStatus mDownloadStatus;

        /// <summary>
        /// After GetTitle, mRawTitle holds the prefix that fits in twice the title width and is
        /// shown on hover, while mTitle holds the prefix that fits in one width and is shown
        /// otherwise.
        /// </summary>
        protected string mRawTitle = string.Empty;
        protected string mTitle = string.Empty;

        protected WidgetType mWidgetType;

        protected float mTextBgHeight;
        protected float mRawTextBgHeight;
        protected PosterEffect mPosterEffect = null;

        /// <summary>
        /// Font of the Title text, used to measure glyph advances in GetTitle and SetLabel.
        /// </summary>
        protected Font m_Font = null;

        /// <summary>
        /// Page name, poster index and card info are kept for the statistics calls and the video
        /// source built on click.
        /// </summary>
        protected string mCurPageName;
        protected int mPosterIndex;
        protected qv_card_info mCardInfo;

        /// <summary>
        /// Captured once in Awake and reapplied on every OnOver, so any change made to this
        /// transform between hovers is undone when the pointer enters.
        /// </summary>
        protected Vector3 mOrigPos;
        protected Vector3 mOrigRot;
        protected Vector3 mOrigScale;

        private void Awake()
        {
            AttachScript();
        }

        private void AttachScript()
        {
            if (base.gameObject.GetComponent<RecommendCardItemView>() == null)
            {
                mItemView = base.gameObject.AddComponent<RecommendCardItemView>();
            }
            else
            {
                mItemView = base.gameObject.GetComponent<RecommendCardItemView>();
            }

            if (mItemView)
            {
                // Both play buttons share OnClickPlay. Pointer enter and exit on the poster button
                // drive OnOver and OnOut.
                mItemView.PlayBtn.SetOnSelected(null, OnClickPlay);
                if (mItemView.PlayLiveBtn)
                {
                    mItemView.PlayLiveBtn.SetOnSelected(null, OnClickPlay);
                }
                mItemView.DownloadBtn.SetOnSelected(null, OnClickDownload);
                mItemView.PosterBtn.SetOnOut(null, OnOut);
                mItemView.PosterBtn.SetOnOver(null, OnOver);
            }

            // The poster image is registered as the effect's background, and the play and download
            // buttons as fade nodes.
            mPosterEffect = base.gameObject.AddComponent<PosterEffect>();
            mPosterEffect.SetBackgroundNode(mItemView.PosterImg.gameObject);
            mPosterEffect.AddFadeNode(mItemView.PlayBtn.gameObject);
            mPosterEffect.AddFadeNode(mItemView.DownloadBtn.gameObject);
            if (mItemView.PlayLiveBtn)
            {
                mPosterEffect.AddFadeNode(mItemView.PlayLiveBtn.gameObject);
            }

            // Taken from the shared CommonRsc resources rather than built per card.
            mDownloadingTex = ScriptManager.GetInstance().CommonRsc.DownloadDisabledDownloadingTex;
            mDownloadedTex = ScriptManager.GetInstance().CommonRsc.DownloadDisabledFinishedTex;
            mDownloadFailedTex = ScriptManager.GetInstance().CommonRsc.DownloadDisabledFailedTex;

            m_Font = mItemView.Title.font;

            // Stored before any hover, so OnOver always returns the card to this layout.
            mOrigPos = transform.localPosition;
            mOrigScale = transform.localScale;
            mOrigRot = transform.localRotation.eulerAngles;

            if (IsPortraitPoster)
            {
                // The portrait placeholder is 260 by 360 and the landscape one 480 by 270, both
                // with the TBLR mask, as used for the real poster in SetPoster.
                mDefauleTex = ScriptManager.GetInstance().TextureCacheMgr.GetTexture2D(260, 360, PosterColorUtils.mPlaceHolderColor, ImageMaskType.ImageMaskType_TBLR);
                mTextBgHeight = 0.26f;
                mRawTextBgHeight = 0.4f;
            }
            else
            {
                mDefauleTex = ScriptManager.GetInstance().TextureCacheMgr.GetTexture2D(480, 270, PosterColorUtils.mPlaceHolderColor, ImageMaskType.ImageMaskType_TBLR);
                mTextBgHeight = 0.245f;
                mRawTextBgHeight = 0.4f;
            }

            mItemView.PosterImg.texture = mDefauleTex;
        }

        public void UpdateContent(UiAlbumAbstract albumAbs, string curPageName, int posterIndex, qv_card_info cardInfo, WidgetType widgetType)
        {
            // Calling ToString on albumAbs means a null album throws here, before any field is
            // changed.
            LOG("UpdateContent:" + albumAbs.ToString());

            mWidgetType = widgetType;
            mCardInfo = cardInfo;
            mCurAlbumAbs = albumAbs;
            mCurPageName = curPageName;

            // Albums with isLanlarioAb above zero show qxNickName instead of name; a null title
            // becomes empty so the width loop and Equals below are safe.
            mRawTitle = (mCurAlbumAbs.isLanlarioAb > 0) ? mCurAlbumAbs.qxNickName : mCurAlbumAbs.name;
            if (mRawTitle == null)
                mRawTitle = string.Empty;

            mPosterIndex = posterIndex;

            // GetTitle must run before SetTitle, because it fills mTitle and shortens mRawTitle.
            GetTitle();
            SetTitle();

            // Hides the buttons from any earlier album. They appear again only through OnOver.
            SetButtonVisible(false);
            SetPoster(); //设置海报
            SetLabel(); //设置话题标签
            SetPanoramaMark();
            SetLiveMark();
            SetPayMark(); //设置付费标签
            SetContent(); //设置专题标

            PosterEffect posterEffect = base.gameObject.GetComponent<PosterEffect>();
            if (posterEffect != null)
                posterEffect.SetDropDownNode(mItemView.PosterTextBg.gameObject, !(mRawTitle.Equals(mTitle)));
        }

        /// <summary>
        /// Besides the card itself, the text background and poster are toggled explicitly, and
        /// Util.SetCollider changes the card's colliders to match.
        /// </summary>
        public void SetVisible(bool show)
        {
            base.gameObject.SetActive(show);
            mItemView.PosterTextBg.gameObject.SetActive(show);
            mItemView.PosterImg.gameObject.SetActive(show);
            Util.SetCollider(base.gameObject, show, false);
        }

        protected void OnClickPlay(object param)
        {
            // Resets the hover look (buttons hidden, normal colours, short title) before leaving
            // for the player view.
            OnOut(null);
            // The video source records the ThreeD and home_channel_list levels together with the
            // page name and card block. mCardInfo must be non-null here and in OnClickDownload.
            var videoSrc = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD,StatisticDict.VideoSourceL2.home_channel_list, StatisticDict.VideoSourceL2.home_channel_list.ToString(), mCurPageName, mCardInfo.block);
            VideoPlayData.VideoInfoData videoInfoData = new VideoPlayData.VideoInfoData(mCurAlbumAbs,VideoPlayData.VideoSourceType.Default, videoSrc);
            ViewManager.GetInstance().SwithchToView(ViewType.PlayFilm, PageType.VideoPage, mWidgetType, videoInfoData);
            VRServiceManager.GetStatisticService().OnRseatPositionClick(mCurPageName, mCardInfo.block, "vr_play", mPosterIndex.ToString(), string.Empty, string.Empty);
        }

        protected void OnClickDownload(object param)
        {
            // Returns with no widget and no statistic when the current page's network check fails.
            if (!DownloadPageUtil.CheckIfNetworkReachable(PageCtrlManager.GetInstance().CurrentPageBaseCtrl)) return;
            DownloadData data = new DownloadData();
            data.AlbumAbstract = mCurAlbumAbs;
            // The album is handed to the current page's DownloadIndex widget inside a DownloadData
            // object.
            PageCtrlManager.GetInstance().CurrentPageBaseCtrl.ShowWidget(WidgetType.DownloadIndex, data);
            VRServiceManager.GetStatisticService().OnRseatPositionClick(mCurPageName, mCardInfo.block, "vr_download",mPosterIndex.ToString(), string.Empty, string.Empty);
        }

        protected void OnOver(object param)
        {
            transform.localPosition = mOrigPos;
            transform.localScale = mOrigScale;
            transform.localRotation = Quaternion.Euler(mOrigRot);

            SetButtonVisible(true);
            // Focus colours apply together with the longer title, and OnOut puts back the normal
            // colours and the short title.
            mItemView.PosterTextBg.color = PosterColorUtils.mTitleBgFocusColor;
            mItemView.Title.color = PosterColorUtils.mTitleTextFocusColor;
            SetRawTitle();
        }

        protected void OnOut(object param)
        {
            SetButtonVisible(false);
            mItemView.PosterTextBg.color = PosterColorUtils.mTitleBgColor;
            mItemView.Title.color = PosterColorUtils.mTitleTextColor;
            SetTitle();
        }

        /// <summary>
        /// Sums glyph advances from the start of mRawTitle and keeps each character while the
        /// running sum is strictly below w (for mTitle) or below 2w (for the new mRawTitle). A
        /// glyph that ends exactly at w is dropped, and no ellipsis is added.
        /// </summary>
        protected void GetTitle()
        {
            float w = mItemView.Title.GetComponent<RectTransform>().sizeDelta.x;

            mTitle = string.Empty;
            // Glyphs must be in the font texture first, or GetCharacterInfo cannot report their
            // advance.
            m_Font.RequestCharactersInTexture(mRawTitle,
                mItemView.Title.fontSize, FontStyle.Normal);

            CharacterInfo characterInfo;
            float si = 0;
            string rawTitle = string.Empty;
            // The loop runs over every character even after both limits are passed. Because
            // advances only add up, both results are still prefixes.
            for (int i = 0; i < mRawTitle.Length; i++)
            {
                m_Font.GetCharacterInfo(mRawTitle[i], out characterInfo, mItemView.Title.fontSize);
                si += characterInfo.advance; //将每个字符的宽度累加
                if (si < w)
                {
                    mTitle += mRawTitle[i].ToString();
                }
                if (si < 2 * w)
                {
                    rawTitle += mRawTitle[i].ToString();
                }
            }
            // The untruncated title is lost from here on. UpdateContent reads the album again the
            // next time it runs.
            mRawTitle = rawTitle;
        }

        protected void SetTitle()
        {
            mItemView.Title.text = mTitle;
        }

        protected void SetRawTitle()
        {
            mItemView.Title.text = mRawTitle;
        }

        protected void SetPoster()
        {
            string imgUrl = string.Empty;
            string imgKey = string.Empty;
            // The value 1 selects the square Lanlario image whatever the orientation.
            // UpdateContent uses any value above zero to choose the nickname title.
            if (mCurAlbumAbs.isLanlarioAb == 1)
            {
                imgUrl = ImageUtils.GetImageUrl(mCurAlbumAbs, ImageUtils.ImageType.LanlarioRecommendSquare);
            }
            else
            {
                if (IsPortraitPoster)
                {
                    imgUrl = ImageUtils.GetImageUrl(mCurAlbumAbs, ImageUtils.ImageType.Portrait);
                }
                else
                {
                    imgUrl = ImageUtils.GetImageUrl(mCurAlbumAbs, ImageUtils.ImageType.Landscape);
                }
            }
            imgKey = ImageUtils.GenerateImageKey(mCurAlbumAbs.qpId, imgUrl);
            LOG("SetPoster : imgKey = " + imgKey);
            // qpId is passed as the callback's index so PosterTextureCallback can tell which album
            // a late image belongs to.
            ScriptManager.GetInstance().ImageMgr.GetImage(imgUrl, imgKey, true, PosterTextureCallback, mCurAlbumAbs.qpId,
                   ImageMaskType.ImageMaskType_TBLR);
        }

        protected void PosterTextureCallback(Texture tex, object index, PosterImageFlag imageFlag)
        {
            LOG("PosterTextureCallback: " + tex + " index = " + index + " gameobject =" + this);

            try
            {
                // this == null uses Unity's overloaded equality, so a callback that arrives after
                // the component is destroyed returns here.
                if (this == null || mItemView == null || mItemView.PosterImg == null)
                {
                    return;
                }
                if (tex == null)
                {
                    // A missing texture is only logged, with the Lanlario landscape URL or resPic,
                    // and the placeholder stays in place.
                    if (mCurAlbumAbs.isLanlarioAb == 1)
                        DordatorLog.LogError("ListWidget.PosterTextureCallback tex = null  mCurAlbumAbs.url = " +
                            ImageUtils.GetImageUrl(mCurAlbumAbs, ImageUtils.AdjustImageType(mCurAlbumAbs, ImageUtils.ImageType.LanlarioListPageLandscape)));
                    else
                        DordatorLog.LogError("ListWidget.PosterTextureCallback tex = null  mCurAlbumAbs.url = " + mCurAlbumAbs.resPic);

                    return;
                }

                // The card may have been rebound to another album while loading, so the texture is
                // applied only when the index matches. Unboxing needs the index to be a boxed
                // ulong; any other type throws InvalidCastException, which the catch below does
                // not handle.
                if ((ulong)index == mCurAlbumAbs.qpId)
                {
                    mItemView.PosterImg.texture = tex;
                }

                if (mPosterEffect)
                {
                    mPosterEffect.SetBackGroundAlphaTex(tex.width, tex.height, ImageMaskType.ImageMaskType_TBLR);
                }

                tex.wrapMode = TextureWrapMode.Clamp;
            }
            catch (System.NullReferenceException e)
            {

                DordatorLog.LogError("PosterTextureCallback exception ==========" + e.Message);
            }
        }

        protected void SetButtonVisible(bool show)
        {
            if (show)
            {
                // PSVR, topic albums and albums with isInteract of 1 all show only the live play
                // button, with neither the normal play button nor the download button.
                if ((PlatformManager.CheckIfPSVR()) || (TVApiUtil.CheckIfTopicAlbum(mCurAlbumAbs.qpId.ToString())) ||
                    mCurAlbumAbs.isInteract == 1)
                {
                    mItemView.PlayBtn.gameObject.SetActive(false);
                    mItemView.DownloadBtn.gameObject.SetActive(false);
                    if (mItemView.PlayLiveBtn)
                    {
                        mItemView.PlayLiveBtn.gameObject.SetActive(true);
                    }
                }
                else if ((mCurAlbumAbs.isLive != 0) || (mCurAlbumAbs.qxIsLive != 0) || (mCurAlbumAbs.qxIsFullLive != 0))
                {
                    mItemView.PlayBtn.gameObject.SetActive(false);
                    if (mItemView.PlayLiveBtn)
                    {
                        mItemView.PlayLiveBtn.gameObject.SetActive(true);
                        Util.EnableCollider(mItemView.PlayLiveBtn.gameObject, false);
                    }
                    mItemView.DownloadBtn.gameObject.SetActive(false);
                }
                else
                {
                    mItemView.PlayBtn.gameObject.SetActive(true);
                    Util.EnableCollider(mItemView.PlayBtn.gameObject, false);
                    if (mItemView.PlayLiveBtn)
                    {
                        mItemView.PlayLiveBtn.gameObject.SetActive(false);
                    }
                    mItemView.DownloadBtn.gameObject.SetActive(true);
                    Util.EnableCollider(mItemView.DownloadBtn.gameObject, false);

                    // An isDown of 0 disables download with the failed sprite and skips the status
                    // query.
                    if (mCurAlbumAbs.isDown == 0)
                    {
                        mItemView.DownloadBtn.DisableText = mDownloadFailedTex;
                        mItemView.DownloadBtn.SetEnable(false);
                    }
                    else
                    {
                        // Stays disabled until the asynchronous status arrives. The status is
                        // queried again on each hover.
                        mItemView.DownloadBtn.SetEnable(false);

                        DownloadEntryUtil.GetDownloadStatus(mCurAlbumAbs, (DownloadIconStatus downloadStatus) =>
                        {
                            // The status callback does not change the button directly; it
                            // registers an event action with the game object service, and that
                            // action updates the button.
                            VRServiceManager.GetGameObjectService().RegisterEventAction(0, (object obj) =>
                            {
                                mDownloadStatus = downloadStatus;
                                switch (mDownloadStatus)
                                {
                                    case DownloadIconStatus.DownloadClickable:
                                        if (!mItemView.DownloadBtn.Enabled)
                                        {
                                            mItemView.DownloadBtn.SetEnable(true);
                                        }
                                        break;
                                    case DownloadIconStatus.DownloadNot:
                                        mItemView.DownloadBtn.DisableText = mDownloadFailedTex;
                                        mItemView.DownloadBtn.SetEnable(false);
                                        break;
                                    case DownloadIconStatus.Downloading:
                                        mItemView.DownloadBtn.DisableText = mDownloadingTex;
                                        mItemView.DownloadBtn.SetEnable(false);
                                        break;
                                    case DownloadIconStatus.DownloadFinish:
                                        mItemView.DownloadBtn.DisableText = mDownloadedTex;
                                        mItemView.DownloadBtn.SetEnable(false);
                                        break;
                                    default:
                                        break;
                                }

                                // Albums with more than one episode end up clickable whatever
                                // their status. Example: tvCount 12 with status Downloading sets
                                // the downloading sprite, then SetEnable(true) enables the button
                                // again.
                                if ((mCurAlbumAbs.tvCount > 1) && (mDownloadStatus != DownloadIconStatus.DownloadClickable))
                                {
                                    mItemView.DownloadBtn.SetEnable(true);
                                }
                            });
                        });
                    }
                }
            }
            else
            {
                // Hiding covers all three buttons. PlayLiveBtn is optional, so it is checked
                // before use.
                mItemView.PlayBtn.gameObject.SetActive(false);
                if (mItemView.PlayLiveBtn)
                {
                    mItemView.PlayLiveBtn.gameObject.SetActive(false);
                }
                mItemView.DownloadBtn.gameObject.SetActive(false);
            }
        }       

        /// <summary>
        /// Resets only the poster and title. Marks, labels and the bound album are left as they
        /// were.
        /// </summary>
        public void ClearCard()
        {
            mItemView.PosterImg.texture = mDefauleTex;
            mItemView.Title.text = string.Empty;
        }

        protected virtual void SetLiveMark()
        {

            if (mItemView.CornerLiveBg)
            {
                // CornerLiveBg is optional. It shows when any of the three live flags is non-zero.
                mItemView.CornerLiveBg.gameObject.SetActive(mCurAlbumAbs.isLive != 0 || mCurAlbumAbs.qxIsLive != 0 || mCurAlbumAbs.qxIsFullLive != 0);
            }

        }

        protected virtual void SetPanoramaMark()
        {
            GameObject goPanorama = mItemView.Corner3603DBg.gameObject;
            RectTransform goPanoramaRect = goPanorama.GetComponent<RectTransform>();
            RectTransform PanoramaTextRect = mItemView.Corner3603DText.GetComponent<RectTransform>();
            // A qxLive_platform of 100 forces the 3D mark with a 0.24 background, wider than the
            // 0.21 used on the flag path, and returns before GetPanoramaMarkFlag is called.
            if (mCurAlbumAbs.qxLive_platform == 100)
            {
                mItemView.Corner3603DText.text = "3D";
                goPanorama.SetActive(true);
                mItemView.Corner3603DText.gameObject.SetActive(true);
                goPanoramaRect.sizeDelta = new Vector2(0.24f, 0.16f);
                PanoramaTextRect.sizeDelta = new Vector2(28, PanoramaTextRect.sizeDelta.y);
                return;
            }
            PosterMarkFlag panoramaFlag = TVApiUtil.GetPanoramaMarkFlag(mCurAlbumAbs.qpId.ToString(), mCurAlbumAbs.is3D != 0, mCurAlbumAbs.videoType, mCurAlbumAbs.panoType);
            switch (panoramaFlag)
            {
                case PosterMarkFlag.ThreeD:
                    mItemView.Corner3603DText.text = "3D";
                    goPanorama.SetActive(true);
                    mItemView.Corner3603DText.gameObject.SetActive(true);
                    goPanoramaRect.sizeDelta = new Vector2(0.21f, 0.16f);
                    PanoramaTextRect.sizeDelta = new Vector2(28, PanoramaTextRect.sizeDelta.y);
                    break;
                case PosterMarkFlag.ThreeDPanorama:
                    mItemView.Corner3603DText.text = "3D全景";
                    // Background and text widths grow with the label: 28 and 0.21 for "3D", 40 and
                    // 0.30 for the two-character label, and 68 and 0.48 for the longest.
                    goPanoramaRect.sizeDelta = new Vector2(0.48f, 0.16f);
                    PanoramaTextRect.sizeDelta = new Vector2(68, PanoramaTextRect.sizeDelta.y);
                    goPanorama.SetActive(true);
                    mItemView.Corner3603DText.gameObject.SetActive(true);
                    break;
                case PosterMarkFlag.Panorama:
                    mItemView.Corner3603DText.text = "全景";
                    goPanoramaRect.sizeDelta = new Vector2(0.30f, 0.16f);
                    PanoramaTextRect.sizeDelta = new Vector2(40, PanoramaTextRect.sizeDelta.y);
                    goPanorama.SetActive(true);
                    mItemView.Corner3603DText.gameObject.SetActive(true);
                    break;
                default:
                    goPanorama.SetActive(false);
                    mItemView.Corner3603DText.gameObject.SetActive(false);
                    break;
            }
        }

        protected virtual void SetPayMark()
        {
            GameObject goVip = mItemView.CornerVIPBg.gameObject;
            RectTransform rawrect = mItemView.CornerVIPText.GetComponent<RectTransform>();
            // The text rect is reset to 40 by 23 on every call, so an earlier album's layout does
            // not carry over.
            rawrect.sizeDelta = new Vector2(40, 23);
            // The pay mark flag comes only from payMark. Each flag picks its own text, width and
            // colour, and any other flag hides the mark.
            PosterMarkFlag vipFlag = TVApiUtil.GetPayMarkFlag(mCurAlbumAbs.payMark);

            switch (vipFlag)
            {
                case PosterMarkFlag.Vip:
                    mItemView.CornerVIPText.text = "VIP";
                    goVip.GetComponent<RectTransform>().sizeDelta = new Vector2(0.25f, 0.16f);
                    mItemView.CornerVIPBg.color = PosterColorUtils.mVipMarkColor;
                    mItemView.CornerVIPText.gameObject.SetActive(true);
                    goVip.SetActive(true);
                    break;
                case PosterMarkFlag.Charge:
                    mItemView.CornerVIPText.text = "付费";
                    goVip.GetComponent<RectTransform>().sizeDelta = new Vector2(0.31f, 0.16f);
                    mItemView.CornerVIPBg.color = PosterColorUtils.mPayMarkColor;
                    mItemView.CornerVIPText.gameObject.SetActive(true);
                    goVip.SetActive(true);
                    break;
                case PosterMarkFlag.Coupon:
                    mItemView.CornerVIPText.text = "用券";
                    goVip.GetComponent<RectTransform>().sizeDelta = new Vector2(0.31f, 0.16f);
                    mItemView.CornerVIPBg.color = PosterColorUtils.mCouponMarColor;
                    mItemView.CornerVIPText.gameObject.SetActive(true);
                    goVip.SetActive(true);
                    break;
                default:
                    goVip.SetActive(false);
                    mItemView.CornerVIPText.gameObject.SetActive(false);
                    break;
            }
        }

        protected virtual void SetContent()
        {
            GameObject goContent = mItemView.CornerContentBg.gameObject;
            RectTransform rawrect = mItemView.CornerContentText.GetComponent<RectTransform>();
            // The topic check comes first, so a topic album with isInteract of 1 still shows the
            // topic mark.
            if (TVApiUtil.CheckIfTopicAlbum(mCurAlbumAbs.qpId.ToString()))
            {
                goContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0.31f, 0.16f);
                mItemView.CornerContentText.text = "专题";
                rawrect.sizeDelta = new Vector2(40, 23);
                mItemView.CornerContentBg.color = PosterColorUtils.mTopicColor;
                mItemView.CornerContentText.gameObject.SetActive(true);
                goContent.SetActive(true);
            }
            else if (mCurAlbumAbs.isInteract == 1)
            {
                goContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0.55f, 0.16f);
                mItemView.CornerContentText.text = "互动视频";
                // The interactive label is four characters, so its text rect is 80 wide against 40
                // for the topic label, with a 0.55 background.
                rawrect.sizeDelta = new Vector2(80, 23);
                mItemView.CornerContentBg.color = PosterColorUtils.mInteractiveColor;
                mItemView.CornerContentText.gameObject.SetActive(true);
                goContent.SetActive(true);
            }
            else
            {
                goContent.SetActive(false);
                mItemView.CornerContentText.gameObject.SetActive(false);
            }
        }

        protected virtual void SetLabel()
        {
            // StageBg is optional. Cards without it skip the label entirely.
            if (mItemView.StageBg == null)
            {
                return;
            }

            // Both parts are hidden first and shown again only if a branch below sets the text.
            mItemView.StageBg.gameObject.SetActive(false);
            mItemView.StageText.gameObject.SetActive(false);

            if (TVApiUtil.CheckIfTopicAlbum(mCurAlbumAbs.qpId.ToString()))
            {
                mItemView.StageText.text = string.Format("共 {0} 个视频", mCurAlbumAbs.tvCount);
                mItemView.StageBg.gameObject.SetActive(true); mItemView.StageText.gameObject.SetActive(true);
            }
            else
            {
                string stageStr = PlayLikeDataUtil.GetStageStr(mCurAlbumAbs);
                if (stageStr != string.Empty)
                {
                    mItemView.StageText.text = stageStr;
                    mItemView.StageBg.gameObject.SetActive(true); mItemView.StageText.gameObject.SetActive(true);
                }
            }

            if (mItemView.StageText.text != string.Empty)
            {
                // Measurement uses the Title's font size, not StageText's, with the same advance
                // summing as GetTitle.
                m_Font.RequestCharactersInTexture(mItemView.StageText.text,
                    mItemView.Title.fontSize, FontStyle.Normal);
                CharacterInfo characterInfo;
                float si = 0;
                for (int i = 0; i < mItemView.StageText.text.Length; i++)
                {
                    m_Font.GetCharacterInfo(mItemView.StageText.text[i], out characterInfo, mItemView.Title.fontSize);
                    si += characterInfo.advance; //将每个字符的宽度累加
                }

                RectTransform rect = mItemView.StageBg.GetComponent<RectTransform>();
                // Width is 0.006 per advance unit plus 0.1 of padding. Example: a summed advance
                // of 120 gives 0.82.
                rect.sizeDelta = new Vector2(si * 0.006f + 0.1f, rect.sizeDelta.y);
            }

        }

        protected void LOG(string log)
        {
            // Adds the ListWidgetItem prefix to every debug message from this card.
            DordatorLog.LogDebugInfo("ListWidgetItem." + log);
        }
    }
}
