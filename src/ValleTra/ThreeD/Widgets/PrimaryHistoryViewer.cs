/*
 * Binds the history widget's scene nodes to three slot controllers. The viewer lazily finds
 * children by name under its transform: poster1 and poster2 for the history slots, and more for
 * the trailing slot. Slot index i therefore maps to poster(i+1), and index 2 is more.
 * HistoryItemBase holds the shared refresh logic: it stores the album set and its count, then
 * loads either the album's poster asynchronously or a bundled default picture. HistoryCommonItem
 * adds a hover play button that switches to the player. HistoryMoreItem opens the history page, or
 * shows a toast when there are no records.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using System.Collections.Generic;

namespace ValleTra.ThreeD.Widgets
{
	/// <summary>
	/// 播放记录
	/// </summary>
	public class PrimaryHisotryViewer : MonoBehaviour
	{
		/// <summary>
		/// Each array is filled on first access and then kept; its order matches the slot index.
		/// </summary>
		private GameObject[] mHistoryPosters;
		private GameObject[] mHistoryBtns;
		private GameObject mHistoryMore;
		private GameObject mHistoryMoreText;
		private RawImage[] mHistoryImages;

		/// <summary>
		/// 播放记录 item
		/// </summary>
		public GameObject[] HistoryPoster
		{
			get
			{
				if (null == mHistoryPosters) 
				{
					// 第三项是更多播放记录
					List<GameObject> myHistoryPoster = new List<GameObject>();
					// i runs 1 and 2, putting poster1 at index 0 and poster2 at index 1; more is
					// appended at index 2.
					for (uint i = 1; i < 3; ++i)
					{
						myHistoryPoster.Add(transform.Find ("poster" + i).gameObject);
					}

					// Also caches the more node, so HistoryMore can return it without another
					// lookup.
					mHistoryMore = transform.Find ("more").gameObject;
					myHistoryPoster.Add (mHistoryMore);
					mHistoryPosters = myHistoryPoster.ToArray ();
				}
				return mHistoryPosters;

			}
		}

		/// <summary>
		/// 播放记录 image
		/// </summary>
		public RawImage[] HistoryImages
		{
			get
			{
				if (null == mHistoryImages) 
				{
					List<RawImage> myHistoryImgaes = new List<RawImage>();
					for (uint i = 1; i < 3; ++i)
					{
						myHistoryImgaes.Add (transform.Find ("poster" + i + "/image").gameObject.GetComponent<RawImage>());
					}

					myHistoryImgaes.Add (transform.Find ("more/image").gameObject.GetComponent<RawImage>());
					mHistoryImages = myHistoryImgaes.ToArray ();
				}
				return mHistoryImages;
			}
		}

		/// <summary>
		/// 播放记录 播放按钮
		/// </summary>
		public GameObject[] HistoryBtns
		{
			get
			{
				if (null == mHistoryBtns) 
				{
					List<GameObject> myHistoryBtns = new List<GameObject>();
					// Only the two poster slots have a play button, so this array has two entries
					// and only the common items index it.
					for (uint i = 1; i < 3; ++i)
					{
						myHistoryBtns.Add (transform.Find ("poster" + i + "/play").gameObject);
					}

					mHistoryBtns = myHistoryBtns.ToArray ();
				}
				return mHistoryBtns;

			}
		}

		public GameObject HistoryMore
		{
			get 
			{
				if (null == mHistoryMore) 
				{
					mHistoryMore = transform.Find ("more").gameObject;
				}
				return mHistoryMore;
			}
		}

		public GameObject HistoryMoreText
		{
			get 
			{
				if (null == mHistoryMoreText) 
				{
					mHistoryMoreText = transform.Find ("more/Text").gameObject;
				}
				return mHistoryMoreText;
			}
		}
	}

	/// <summary>
	/// 播放记录 正常子项
	/// </summary>
	class HistoryCommonItem : HistoryItemBase
	{
		private GameObject mHisBtn;
		private UiAlbumAbstract mAlbum;

		public HistoryCommonItem(uint index, PrimaryHisotryViewer viewer):base(index, viewer)
		{
		}

		public override void OnCreate ()
		{
			base.OnCreate ();

			InitChild ();

			AttachScript ();
		}

		public override void OnShow ()
		{
			base.OnShow ();
		}

		public override void OnHide ()
		{
			base.OnHide ();
		}

		public override void OnFreeze()
		{
			// Disables both the poster's and the play button's colliders, so an empty slot ignores
			// pointer input.
			Util.DisableCollider (mHisItem, false);

			Util.DisableCollider (mHisBtn, false);
		}

		public override void OnUnFreeze()
		{
			// Only a slot that has an album is re-enabled; with one album, slot 1 stays frozen.
			if (mIndex < HistoryAlbumCount) 
			{
				Util.EnableCollider (mHisItem, false);

				Util.EnableCollider (mHisBtn, false);
			}
		}

		public override void OnDestroy ()
		{
			mHisItem = null;
			mHisBtn = null;
			base.OnDestroy ();
		}

		private void InitChild()
		{
			// mIndex is 0 or 1 here, matching the two entries of HistoryBtns.
			mHisBtn = mViewer.HistoryBtns [mIndex];
		}

		private void AttachScript()
		{
			mHisItem.GetComponent<MenuButtonNoMouseEvent> ().SetOnOver (mHisItem, onOver);

			mHisItem.GetComponent<MenuButtonNoMouseEvent> ().SetOnOut (mHisItem, onOut);

			mHisBtn.GetComponent<TextureButton> ().SetOnSelected (mHisBtn, onClick);

			mPosterEffect = mHisItem.GetComponent<PosterEffect> ();

			mPosterEffect.SetBackgroundNode (mHisItemImage.gameObject);

			mPosterEffect.AddFadeNode(mHisBtn);

			// Starts frozen, so the slot ignores input until OnRefreshData finds an album for it.
			OnFreeze ();
		}

		public override void OnRefreshData(object albums)
		{
			base.OnRefreshData (albums);

			// Runs after the base has set HistoryAlbumCount from the new album set.
			if (mIndex < HistoryAlbumCount) 
			{
				// Uses the list entry at the slot's index, the same entry whose poster the base
				// loads.
				mAlbum = mHistoryAlbums.albumInfos [(int)mIndex];

				OnUnFreeze ();
			} 
			else 
			{
				OnFreeze ();
			}
		}

		private void onOver(object obj)
		{
			// Hovering an empty slot shows nothing.
			if (mIndex < HistoryAlbumCount) 
			{
				mHisBtn.SetActive (true);

				mHisBtn.GetComponent<RawImage> ().enabled = true;

				Util.EnableCollider (mHisBtn, false);
			}
		}

		private void onOut(object obj)
		{
			if (mIndex < HistoryAlbumCount) 
			{
				mHisBtn.SetActive (false);

				Util.DisableCollider (mHisBtn, false);
			}
		}

		private void onClick(object obj)
		{
			DordatorLog.LogDebugInfo("HistoryCommonItem:OnClick, name = " + mAlbum.name);

			// Click statistics use 1-based positions and are sent even for an empty slot.
			HistoryPingback.HistoryCommonClick ((mIndex + 1).ToString());

			if (mIndex < HistoryAlbumCount) {
				UiVideoSrcStatistic.VideoSrcStatistic uiSrcStatistics = new UiVideoSrcStatistic.VideoSrcStatistic (
					                                                        StatisticDict.VideoSourceL1.ThreeD, 
					                                                        StatisticDict.VideoSourceL2.home_recommend, 
					                                                        StatisticDict.VideoSourceL2.home_recommend.ToString (), 
					                                                        string.Empty, 
					                                                        string.Empty);

				VideoPlayData.VideoInfoData  videoInfo = new VideoPlayData.VideoInfoData (mAlbum, 
					                                        VideoPlayData.VideoSourceType.HistoryVideo,
					                                        uiSrcStatistics, -1, -1);

				// Switches to the film player view with this album tagged as a history video from
				// the home recommendation source.
				ViewManager.GetInstance ().SwithchToView (ViewType.PlayFilm, PageType.VideoPage, WidgetType.PrimaryHistory, videoInfo);

			}
			// Hides the play button again after the click.
			onOut(null);
		}
	}

	/// <summary>
	/// 播放记录 子项item基类
	/// </summary>
	class HistoryItemBase : IWidgetItem
	{
		protected uint mIndex;

		/// <summary>
		/// Copy of the album set's activeCount from the latest refresh; it stays zero until the
		/// first refresh.
		/// </summary>
		private uint mHistoryAlbumCount;

		public uint HistoryAlbumCount
		{
			get 
			{
				return mHistoryAlbumCount;
			}
			set 
			{
				mHistoryAlbumCount = value;
			}
		}

		protected PrimaryHistoryModel.HistoryAlbums mHistoryAlbums;

		protected PrimaryHisotryViewer mViewer;

		protected GameObject mHisItem;
		protected RawImage mHisItemImage;

		protected PosterEffect mPosterEffect;

		public HistoryItemBase(uint index, PrimaryHisotryViewer viewer)
		{
			mIndex = index;

			mViewer = viewer;
		}

		public virtual void OnCreate()
		{
			mHisItem = mViewer.HistoryPoster [mIndex];

			mHisItemImage = mViewer.HistoryImages [mIndex];
		}

		public virtual void OnShow()
		{
			mHisItem.SetActive (true);
			// Index 2 is the "more" slot, which stays usable even when there are no albums.
			if (mIndex < mHistoryAlbumCount || mIndex == 2)
			{
				Util.EnableCollider (mHisItem, false);

				OnUnFreeze ();
			}
		}

		public virtual void OnHide()
		{
			mHisItem.SetActive (false);

			OnFreeze ();
		}

		public virtual void OnFreeze()
		{

		}

		public virtual void OnUnFreeze()
		{

		}

		public virtual void OnDestroy()
		{
			if (null != mHisItemImage) 
			{
				// Clearing the image reference here also makes later poster callbacks skip
				// assigning a texture to this slot.
				mHisItemImage.texture = null;
				mHisItemImage = null;
			}
			mViewer = null;
		}

		public virtual void OnRefreshData(object albums)
		{
			DordatorLog.LogKeyInfo("HistoryItemBase >>>>>> OnRefreshData index = " + mIndex);
			if (albums is PrimaryHistoryModel.HistoryAlbums) {
				mHistoryAlbums = (PrimaryHistoryModel.HistoryAlbums)albums;
				HistoryAlbumCount = mHistoryAlbums.activeCount;

                // With the model's cap of 2, only slots 0 and 1 can have an album. For example,
                // one album gives slot 0 its poster and slot 1 the bundled historyPosterDefault2.
                // Slot 2 never loads anything here and keeps its own picture.
                if (mIndex<HistoryAlbumCount)
                {
                    FetchTexture(mHistoryAlbums.albumInfos[(int)mIndex]);
                }
                else if(mIndex<2)
                {
                    DordatorLog.LogKeyInfo("HistoryItemBase >>>>>> OnRefreshData HistoryAlbumCount = " + HistoryAlbumCount);
                    // Default pictures come from the widget's own asset bundle and are numbered by
                    // the 1-based slot.
                    ScriptManager.GetInstance().ResMgr.LoadTexture("2.0_primary_history", "historyPosterDefault" + (mIndex + 1), objs =>
                    {
                        Texture2D tex = objs[0] as Texture2D;

                        // The load completes later, and the slot may have been destroyed in the
                        // meantime.
                        if (null != mHisItemImage)
                        {
                            mHisItemImage.texture = tex;
                        }
                        DordatorLog.LogKeyInfo("HistoryItemBase >>>>>> OnRefreshData tex = " + tex);
                    });
                }
                 
			}
		}
			
		private void FetchTexture(UiAlbumAbstract albumInfo)
		{
			DordatorLog.LogKeyInfo("FetchTexture, name = " + albumInfo.name);
            // An album without a positive qpId clears the old picture first; the async request is
            // still made afterwards.
            if (albumInfo.qpId <= 0 && mHisItemImage != null)
			{
				mHisItemImage.texture = null;
			}

			ScriptManager.GetInstance ().ImageMgr.GetAlbumAbsImageAsync (albumInfo, ImageUtils.ImageType.Landscape, true, PosterTextureCallback, mIndex, ImageMaskType.ImageMaskType_TBLR);
		}

		private void PosterTextureCallback(Texture tex, object index, PosterImageFlag imageFlag)
		{
			if (null != tex)
			{
				// The texture is clamped, and the poster effect's alpha mask is sized to the
				// texture before the image is shown.
				tex.wrapMode = TextureWrapMode.Clamp;

				if (mPosterEffect != null) {
					mPosterEffect.SetBackGroundAlphaTex (tex.width, tex.height, ImageMaskType.ImageMaskType_TBLR);
				}
			}

			DordatorLog.LogKeyInfo ("PosterTextureCallback, tex = " + tex);

			// Assigns only while the slot still holds its image; otherwise the miss is logged with
			// the slot index.
			if (tex != null && mHisItemImage != null) {
				mHisItemImage.texture = tex;
			} 
			else 
			{
				DordatorLog.LogError ("HistoryItemBase:PosterTextureCallback texture is null =  " + index + ", " + mHisItemImage);
			}
		}
	}

	/// <summary>
	/// 播放记录，更多子项
	/// </summary>
	class HistoryMoreItem : HistoryItemBase
	{
		public HistoryMoreItem(uint index, PrimaryHisotryViewer viewer): base(index, viewer)
		{
		}

		private GameObject mHisText;

		public override void OnCreate ()
		{
			base.OnCreate ();

			InitChild ();

			AttachScript ();
		}

		public override void OnShow ()
		{
			Util.Show (mHisItem, false);

			base.OnShow ();
		}

		public override void OnHide ()
		{
			// Hides only through Util; unlike the base, it neither deactivates the node nor
			// freezes it.
			Util.Hide (mHisItem, false);
		}

		public override void OnFreeze()
		{
			Util.DisableCollider (mHisItem, false);
		}

		public override void OnUnFreeze()
		{
			Util.EnableCollider (mHisItem, false);
		}

		public override void OnDestroy ()
		{
			mHisItem = null;
			mHisText = null;
			base.OnDestroy ();
		}

		private void InitChild()
		{
			mHisText = mViewer.HistoryMoreText;
		}

		private void AttachScript()
		{
			// The "more" slot has no play button; selecting the whole poster is its action.
			mHisItem.AddComponent<MenuButton> ().SetOnSelected (mHisItem, onClick);

			mPosterEffect = mHisItem.GetComponent<PosterEffect> ();

			mPosterEffect.SetBackgroundNode (mHisItemImage.gameObject);

			mPosterEffect.AddFadeNode (mHisText);
		}

		public override void OnRefreshData(object albums)
		{
			base.OnRefreshData (albums);
		}

		private void onClick(object obj)
		{
			HistoryPingback.HistoryMoreClick ();

			// With no albums from the latest refresh, a toast on the current page replaces
			// navigation; otherwise it switches to the History page.
			if (HistoryAlbumCount <= 0) {
				Toast toast = new Toast (PageCtrlManager.GetInstance ().CurrentPage.ToString ());
				toast.Show ("暂无观看记录");
			} else 
			{
				Navigator record = new Navigator (ViewType.SelectFilm, PageType.History, ViewType.SelectFilm, PageType.Recommend, WidgetType.PrimaryHistory, null, false);
				PageCtrlManager.GetInstance().SwitchToPage(PageType.History, WidgetType.PrimaryHistory, record, null);
			}
		}
	}
}
