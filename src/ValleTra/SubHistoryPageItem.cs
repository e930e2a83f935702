/*
 * Fills one tile of a history list from a UiAlbumAbstract and controls how the tile appears.
 * UpdateItem, called with the owning HistoryListWidget, stores the album and that widget's atlas
 * JSON. It then writes the album into the sibling DataItem, sets the title, starts the poster load
 * and applies the pay and panorama corner marks. Those mark methods read the stored album and
 * atlas, so UpdateItem must run first. OnOver and OnOut show or hide the PostPlay renderers under
 * the hovered text, ShowItem and ShowWithoutBtn show or hide the whole tile, and OnDisable clears
 * the hover renderers.
 */
using LitJson;
using UnityEngine;
using VRStandardAssets.Menu;

namespace ValleTra {
    public class SubHistoryPageItem : MonoBehaviour
    {
        private TVApiService mTvApi;
        private JsonData mAtlasJsonData;
        private HistoryListWidget mSubHisPage;
        private DataItem mData;
        private UiAlbumAbstract mAlbumInfo;

        /// <summary>
        /// Looks up the DataItem on first use and caches it; while none is attached, every access
        /// repeats the lookup.
        /// </summary>
        private DataItem Data
        {
            get
            {
                if (mData == null)
                {
                    mData = GetComponent<DataItem>();
                }
                return mData;
            }
        }

        void Start()
        {
            this.mTvApi = VRServiceManager.GetTVApiService();
        }

        public bool UpdateItem(HistoryListWidget subHisPage, UiAlbumAbstract albumInfo, int albumId)
        {
            this.mSubHisPage = subHisPage;
            this.mAtlasJsonData = subHisPage.mAtlasJsonData;
            // Without a DataItem the tile cannot hold the album, so nothing is set and false is
            // returned.
            if (Data == null)
            {
                DordatorLog.LogError("SubHistoryPage.UpdateItem Item = " + gameObject + " has no dataitem");
                return false;
            }
            DordatorLog.Log("SubHistoryPage.UpdateItem: albumId = " + albumId);
            this.mAlbumInfo = albumInfo;
            Data.AlbumAbstract = albumInfo;
            // The int id is cast unchecked, so a negative id such as -1 becomes 4294967295.
            Data.AlbumID = (uint)albumId;
            Data.mBNeedUpdate = false;
            TextMesh titleText = GetComponentInChildren<TextMesh>();
            // Albums with isLanlarioAb above zero show qxNickName instead of name.
            string name = albumInfo.isLanlarioAb > 0 ? albumInfo.qxNickName : albumInfo.name;
            if (titleText != null)
            {
                LoopedText loopText = titleText.gameObject.GetComponent<LoopedText>();
                // When the title has a LoopedText, the name goes through OnSetText first and the
                // returned text is what gets displayed.
                if (loopText)
                {
                    titleText.text = loopText.OnSetText(name);
                }
                else
                {
                    titleText.text = name;
                }
            }

            this.UpdateImageUrl(albumInfo);
            SetPayMask();
            SetPanoramaMask();
            // Clicks on the play child call the list widget's OnClickPlay with this tile's
            // GameObject as the parameter.
            if (transform.Find("listPagePostPlay"))
            {
                transform.Find("listPagePostPlay").GetComponent<MenuButton>().SetOnSelected(gameObject, subHisPage.OnClickPlay);
            }

            return true;
        }

        private void UpdateImageUrl(UiAlbumAbstract albumInfo)
        {
            // The default portrait texture is shown at once, so the tile does not keep a previous
            // poster while the new one loads.
            MeshRenderer render = this.GetComponent<MeshRenderer>();
            if (render)
            {
                render.material.mainTexture = ScriptManager.GetInstance().CommonRsc.DefaultTexturePortrait;
            }

            // Index 0 is passed so that the callback's "index is int" test passes; the callback
            // does not use the value itself.
            ScriptManager.GetInstance().ImageMgr.GetAlbumAbsImageAsync(Data.AlbumAbstract, ImageUtils.ImageType.Portrait
                , true
                , PosterTextureCallback, 0, ImageMaskType.ImageMaskType_TBLR);
        }

        /// <summary>
        /// Runs when the async load finishes, possibly after the tile has been reused or destroyed.
        /// The null check on this returns early on a destroyed component, because Unity's overloaded ==
        /// reports destroyed objects as null.
        /// </summary>
        private void PosterTextureCallback(Texture tex, object index, PosterImageFlag imageFlag)
        {
            DordatorLog.Log("SubHistoryPageItem.PosterTextureCallback: tex = " + tex + " index = " + index + "imageFlag = " + imageFlag);
            if (this == null)
            {
                return;
            }

            // The material's texture is replaced only by a non-null texture that arrives with an
            // int index.
            if (tex != null && index is int)
            {
                int indexVal = (int)index;
                MeshRenderer render = this.GetComponent<MeshRenderer>();
                if (render)
                {
                    render.material.mainTexture = tex;
                }
            }
            // A LoadingTexutre flag is logged as a warning, although the texture has already been
            // applied above.
            if (tex != null && index is int && PosterImageFlag.LoadingTexutre == imageFlag)
            {
                DordatorLog.LogWarning("SubMainPageDefault.PosterTextureCallback: error!!!  tex = " + tex + " index = " + index + "imageFlag = " + imageFlag);
            }
        }

        /// <summary>
        /// Maps the album's pay mark to an atlas sprite shown on listPageCorner; for example, Vip
        /// uses cornerVIP.png. With no atlas data the corner keeps its previous state, and any
        /// other flag hides it.
        /// </summary>
        private void SetPayMask()
        {
            GameObject obj = transform.Find("listPageCorner").gameObject;
            if (obj == null)
            {
                return;
            }
            switch (TVApiUtil.GetPayMarkFlag(mAlbumInfo.payMark))
            {
                case PosterMarkFlag.Vip:
                    if (mAtlasJsonData != null)
                    {
                        obj.SetActive(true);
                        Util.SetMeshUv(obj, mAtlasJsonData, "cornerVIP.png", Data.MarkMeshFilter);
                    }
                    break;
                case PosterMarkFlag.Charge:
                    if (mAtlasJsonData != null)
                    {
                        obj.SetActive(true);
                        Util.SetMeshUv(obj, mAtlasJsonData, "cornerCharge.png", Data.MarkMeshFilter);
                    }
                    break;
                case PosterMarkFlag.Coupon:
                    if (mAtlasJsonData != null)
                    {
                        obj.SetActive(true);
                        Util.SetMeshUv(obj, mAtlasJsonData, "cornerVoucher.png", Data.MarkMeshFilter);
                    }
                    break;
                default:
                    obj.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Works like SetPayMask but for listPageCornerLeft. The flag is derived from qpId as text,
        /// is3D (true when non-zero), videoType and panoType, and it selects one of three
        /// PosterCornerConfig sprites.
        /// </summary>
        void SetPanoramaMask()
        {
            GameObject obj = transform.Find("listPageCornerLeft").gameObject;
            if (obj == null)
            {
                return;
            }
            switch (TVApiUtil.GetPanoramaMarkFlag(mAlbumInfo.qpId.ToString(), mAlbumInfo.is3D != 0, mAlbumInfo.videoType, mAlbumInfo.panoType))
            {
                case PosterMarkFlag.ThreeD:
                    if (mAtlasJsonData != null)
                    {
                        obj.SetActive(true);
                        Util.SetMeshUv(obj, mAtlasJsonData, PosterCornerConfig.ThreeDCornerName, Data.PanoramaMarkMeshFilter);
                    }
                    break;
                case PosterMarkFlag.ThreeDPanorama:
                    if (mAtlasJsonData != null)
                    {
                        obj.SetActive(true);
                        Util.SetMeshUv(obj, mAtlasJsonData, PosterCornerConfig.PanoramaThreeDCornerName, Data.PanoramaMarkMeshFilter);
                    }
                    break;
                case PosterMarkFlag.Panorama:
                    if (mAtlasJsonData != null)
                    {
                        obj.SetActive(true);
                        Util.SetMeshUv(obj, mAtlasJsonData, PosterCornerConfig.PanoramaCornerName, Data.PanoramaMarkMeshFilter);
                    }
                    break;
                default:
                    obj.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// The param is the hovered text component, and its parent is the tile whose PostPlay
        /// renderers are shown. A tile without a DataItem, or one that is not enabled, is hidden
        /// instead.
        /// </summary>
        public void OnOver(object param)
        {
            if (Data == null || !Data.Enable)
            {
                ShowItem(false, false);
                return;
            }
            if (param is LoopedText)
            {
                (param as LoopedText).OnFocus(0);
            }
            else if (param is ScrollText)
            {
                (param as ScrollText).OnFocus(0);
            }
            ShowPlayDetailBtn(((MonoBehaviour)param).transform.parent.gameObject, true);
        }

        /// <summary>
        /// Reverses OnOver: the text leaves focus and the PostPlay renderers under its parent are
        /// turned off, with no Enable check.
        /// </summary>
        public void OnOut(object param)
        {
            if (param is LoopedText)
            {
                (param as LoopedText).OnOutFocus(0);
            }
            else if (param is ScrollText)
            {
                (param as ScrollText).OnOutFocus(0);
            }
            ShowPlayDetailBtn(((MonoBehaviour)param).transform.parent.gameObject, false);
        }

        /// <summary>
        /// Matches every renderer whose object name contains PostPlay. Because
        /// GetComponentsInChildren is called without its includeInactive flag, inactive objects are
        /// skipped.
        /// </summary>
        private void ShowPlayDetailBtn(GameObject obj, bool isShow)
        {
            MeshRenderer[] renders = obj.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer trans in renders)
            {
                if (trans.gameObject.name.Contains("PostPlay"))
                {
                    trans.enabled = isShow;
                }
            }
        }

        /// <summary>
        /// The tile is shown only if a DataItem exists and is enabled and both enable and show are
        /// true. Otherwise the tile is hidden, its listPageCorner is turned off and its collider is
        /// disabled.
        /// </summary>
        public void ShowItem(bool enable, bool show = true)
        {
            DataItem dataItem = GetComponent<DataItem>();
            if (dataItem != null && dataItem.Enable && show && enable)
            {
                ShowWithoutBtn();
                Util.EnableCollider(gameObject);
            }
            else
            {
                Util.Hide(gameObject);
                GameObject obj = transform.Find("listPageCorner").gameObject;
                if (obj)
                {
                    obj.SetActive(false);
                }
                obj = transform.Find("listPageCorner").gameObject;
                if (obj)
                {
                    obj.SetActive(false);
                }
                Util.DisableCollider(gameObject);
            }
        }

        public UiStatus ShowWithoutBtn()
        {
            // Every renderer except the PostPlay ones is enabled, so the play button stays hidden
            // until hover.
            MeshRenderer[] renders = GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer child in renders)
            {
                if (child.gameObject.name.Contains("PostPlay"))
                {
                    continue;
                }
                child.enabled = true;
            }
            // Reapplying the marks sets the corner objects' active state for the album again after
            // the tile was hidden. The method returns UiStatusOK in every case.
            SetPanoramaMask();
            SetPayMask();
            return UiStatus.UiStatusOK;
        }

        /// <summary>
        /// Turning the PostPlay renderers off here means a reactivated tile does not come back with
        /// its play button still showing.
        /// </summary>
        public void OnDisable()
        {
            ShowPlayDetailBtn(this.transform.gameObject, false);
        }
    }
}
