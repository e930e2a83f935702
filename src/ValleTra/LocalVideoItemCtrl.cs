/*
 * Controls one reusable cell of the local video list. It fills the cell's title, duration and
 * poster from a MediaService.MediaFile, and turns gaze and clicks into hover, play or edit-mode
 * selection. Awake caches the view, the shared button textures and the poster mesh's original UVs,
 * and AttachScript then adds the VR components. UpdateContent either requests a thumbnail
 * asynchronously or shows a region of a packed texture, and a request counter lets late thumbnail
 * results for an earlier file be dropped. The owning LocalVideoWidget, set through SetListWidget,
 * supplies edit mode and receives OnClick and OnSelect with this cell's Index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;

namespace ValleTra
{
    public class LocalVideoItemCtrl : MonoBehaviour
    {
        /// <summary>
        /// Chooses what the overlay button shows: the play icon on hover, or in edit mode the
        /// delete or selected mark.
        /// </summary>
        public enum BtnStatus
        {
            Play_Btn = 0,
            Delete_Btn = 1,
            Selected_Btn = 2,
        }
        private LocalVideoItemView mViewer;
        public uint Index;
        public bool Enable;
        public bool NeedUpdate;
        private MediaService.MediaFile mData;
        Texture2D mPackedTexture;
        Rect mTextureRect;
        private LocalVideoWidget mListPage;
        /// <summary>
        /// These are the original UVs of the poster mesh, kept so Util.SetMeshUv can map each
        /// packed-texture region from them.
        /// </summary>
        private Vector2[] mUvs;

        private Texture2D mPlayTexture;
        private Texture2D mSelectTexture;
        private Texture2D mDeleteTexture;

        private BtnStatus mCurStatus;
        private bool mVisible = false;
        /// <summary>
        /// This is a generation counter. Each UpdateContent and ClearItem bumps it, and a thumbnail
        /// or decode callback carrying an older value returns without touching the poster.
        /// </summary>
        private int mThumbRequestId;

        public BtnStatus CurStatus
        {
            get
            {
                return mCurStatus;
            }
            // Delete_Btn and Selected_Btn show the button with its mask and a grey title (the
            // button only if the cell is visible). Play_Btn hides the button and mask and restores
            // the white title.
            set
            {
                mCurStatus = value;
                ShowPlayBtn(mCurStatus == BtnStatus.Delete_Btn || mCurStatus == BtnStatus.Selected_Btn, true);
            }
        }

        void Awake()
        {
            mViewer = GetComponent<LocalVideoItemView>();
            LoadAsset();
            // The UVs are read once here. Reading .mesh gives this MeshFilter its own mesh
            // instance, so later UV changes stay on this cell.
            mUvs = mViewer.Poster.GetComponent<MeshFilter>().mesh.uv;
        }

        void LoadAsset()
        {
            mPlayTexture = ScriptManager.GetInstance().CommonRsc.mPlayTexture;
            mSelectTexture = ScriptManager.GetInstance().CommonRsc.mSelectTexture;
            mDeleteTexture = ScriptManager.GetInstance().CommonRsc.mDeleteTexture;
        }

        public void SetListWidget(LocalVideoWidget lvw)
        {
            this.mListPage = lvw;
        }

        /// <summary>
        /// Each call adds another set of components to the same objects.
        /// </summary>
        public void AttachScript()
        {
            GameObject collider = mViewer.Collider;

            collider.AddComponent<VRInteractiveItem>();
            MenuItemPopout popOutScript = collider.AddComponent<MenuItemPopout>();
            popOutScript.PopoutTransform = transform;
            popOutScript.PlaySound = false;
            popOutScript.PopoutDistence = Vector3.zero;

            MenuButtonNoMouseEvent titleMenu = collider.AddComponent<MenuButtonNoMouseEvent>();

            GameObject playBtn = mViewer.PlayBtn.gameObject;
            if (playBtn)
            {
                playBtn.AddComponent<MeshCollider>().enabled = false;
                playBtn.AddComponent<VRInteractiveItem>();
                MenuButton playMenu = playBtn.AddComponent<MenuButton>();
                popOutScript = playBtn.AddComponent<MenuItemPopout>();
                popOutScript.Scale = 0.1f;
                popOutScript.PopoutDistence = new Vector3(0, 0, -0.1f);
                // OnClick reads the Index field itself, so the boxed value passed here does not
                // route the click.
                playMenu.SetOnSelected(Index, OnClick);
            }

            if (mViewer.Title)
            {
                LoopedText loop = mViewer.Title.gameObject.AddComponent<LoopedText>();
                loop.Initialize(mViewer.Title, 6);
                // Hover over the cell's collider, not the play button, starts and stops the title
                // scrolling and the play button display.
                titleMenu.SetOnOut(loop, OnOut);
                titleMenu.SetOnOver(loop, OnOver);
            }
            MeshRenderer renderer = mViewer.Time.gameObject.GetComponent<MeshRenderer>();
            if (renderer)
            {
                renderer.sharedMaterial.shader = Shader.Find("ValleTra/3D Text No Stencil Shader");
            }
            mViewer.Poster.material.mainTexture = ScriptManager.GetInstance().CommonRsc.DefaultTextureLandscape;
        }

        /// <summary>
        /// The texts are set at once, and a thumbnail for mData.Path is then requested. The id
        /// captured in the closure identifies this call.
        /// </summary>
        public void UpdateContent(object data)
        {
            mData = (MediaService.MediaFile)data;

            mViewer.Time.text = FormatTime(mData.DurationMS);
            if(mViewer.Time.text == string.Empty)
            {
                mViewer.Time.text = "00:00:00";
            }
            LoopedText loop = mViewer.Title.transform.GetComponent<LoopedText>();
            if (loop != null)
            {
                mViewer.Title.text = loop.OnSetText(mData.Name);
            }
            else
            {
                mViewer.Title.text = mData.Name;
            }
            DordatorLog.Log("---GetMediaThumbnial --- start ");
            // Incrementing before the capture makes this request the newest. If the cell is
            // refilled or cleared before the thumbnail arrives, the ids differ and the result is
            // ignored.
            int requestId = ++mThumbRequestId;
            VRServiceManager.GetMediaService().GetMediaThumbnial(mData.Path, 2000ul, delegate(byte[] bytes, MediaService.ThumbnialStatus status) {
                DordatorLog.Log("---GetMediaThumbnial --- texture2d = " + bytes);
                if (requestId != mThumbRequestId)
                {
                    return;
                }
                if (status == MediaService.ThumbnialStatus.Succeed)
                {
                    DecodeImage(bytes);
                }
            });
        }

        /// <summary>
        /// Decodes on the native decode service and checks the request id again in its callback,
        /// because a new UpdateContent or ClearItem may run during decoding. Null or empty bytes
        /// show the default landscape poster at once.
        /// </summary>
        private void DecodeImage(byte[] bytes)
        {
            if (null != bytes && 0 < bytes.Length)
            {
                int requestId = mThumbRequestId;
                VRServiceManager.GetNativeImageDecodeService().DecodeImage(bytes, (ret, tex, param) =>
                {
                    if (requestId != mThumbRequestId)
                    {
                        return;
                    }
                    if (mViewer == null || mViewer.Poster == null)
                    {
                        return; //主线程中 有可能已经在从对象池拉回来了
                    }

                    if (ret == 0 && tex != null)
                    {
                        mViewer.Poster.material.mainTexture = tex;
                    }
                    else
                    {
                        // This is the fallback when native decoding fails. LoadImage decodes the
                        // bytes with Unity and resizes the texture to the image, so 320x240 is
                        // only the starting size.
                        Texture2D texLoad = new Texture2D(320, 240);
                        texLoad.LoadImage(bytes);
                        mViewer.Poster.material.mainTexture = texLoad;

                        DordatorLog.LogError("LocalVideoItemCtrl.GetNativeImageDecodeService ret = " + ret + " tex =" + tex);
                    }
                }, null, 0f, TextureFormat.ARGB32, false, false);
            }
            else
            {
                mViewer.Poster.material.mainTexture = ScriptManager.GetInstance().CommonRsc.DefaultTextureLandscape;
            }
        }

        /// <summary>
        /// The poster shows the region rect of a shared texture, and the id bump discards any
        /// thumbnail still pending from the other overload. A null texture leaves the current
        /// poster in place.
        /// </summary>
        public void UpdateContent(object data, Texture2D texture, Rect rect)
        {
            mData = (MediaService.MediaFile)data;
            mTextureRect = rect;
            mPackedTexture = texture;
            mThumbRequestId++;
            mViewer.Time.text = FormatTime(mData.DurationMS);
            LoopedText loop = mViewer.Title.transform.GetComponent<LoopedText>();
            if (loop != null)
            {
                mViewer.Title.text = loop.OnSetText(mData.Name);
            }
            else
            {
                mViewer.Title.text = mData.Name;
            }

            if (mPackedTexture != null)
            {
                mViewer.Poster.material.mainTexture = mPackedTexture;
                Util.SetMeshUv(mViewer.Poster.gameObject, mPackedTexture, mTextureRect, mUvs, OverlayValue.LocalVideoPage);
            }
        }

        void ResetMaskSize(GameObject textObj, GameObject maskObj)
        {
            MeshRenderer trenderer = textObj.GetComponent<MeshRenderer>();
            Vector3 tlocpos = textObj.transform.localPosition;
            float twidth = trenderer.bounds.size.x;
            float theight = trenderer.bounds.size.y;
            Transform mtransform = maskObj.transform;
            mtransform.localPosition = new Vector3(tlocpos.x + twidth / 2, tlocpos.y - theight / 2, tlocpos.z);
            Vector3 mbounds = maskObj.GetComponent<MeshRenderer>().bounds.size;
            float twth = twidth / mbounds.x * 1.05f > 1.6f ? 1.6f : twidth / mbounds.x * 1.05f;
            mtransform.localScale = new Vector3(twth, 1, 1);
        }

        /// <summary>
        /// Colliders are enabled on each call, but the rest runs only when the cell was hidden.
        /// Play_Btn hides the button and mask with a white title, and the other states show them
        /// with a grey title.
        /// </summary>
        public void Show()
        {
            Util.EnableCollider(gameObject);
            if (mVisible)
            {
                return;
            }

            mVisible = true;
            Util.Show(mViewer.Poster.gameObject);
            mViewer.Time.gameObject.SetActive(true);
            mViewer.Title.gameObject.SetActive(true);
            if (mCurStatus == BtnStatus.Play_Btn)
            {
                Util.Hide(mViewer.PlayBtn.gameObject);
                Util.Hide(mViewer.PlayMask);
                ChanageFontColorWhenMask(false);
            }
            else
            {
                Util.Show(mViewer.PlayBtn.gameObject);
                Util.Show(mViewer.PlayMask);
                ChanageFontColorWhenMask(true);
            }
        }

        public void Hide()
        {
            // Clearing the flag makes the next Show redo the full setup.
            mVisible = false;
            Util.Hide(gameObject);
            Util.DisableCollider(gameObject);
        }

        private void ChanageFontColorWhenMask(bool isMask)
        {
            if (isMask)
            {
                mViewer.Title.color = new Color32(102, 102, 102, 255);
            }
            else
            {
                mViewer.Title.color = new Color32(255, 255, 255, 255);
            }
        }

        /// <summary>
        /// Turns milliseconds into DateTime ticks, at 10,000 per millisecond, and prints hours,
        /// minutes and seconds. For example, 3,723,000 ms gives 01:02:03. Zero prints --:--:--.
        /// </summary>
        public string FormatTime(long time)
        {
            if (time == 0)
            {
                return "--:--:--";
            }

            string timeFmt = "{0:HH}:{1:mm}:{2:ss}";
            System.DateTime date = new DateTime();
            date = date.AddTicks(time * 10000);
            return string.Format(timeFmt, date, date, date);
        }
        /// <summary>
        /// Readies the cell for reuse with the default poster, empty texts and a bumped request id,
        /// so no older thumbnail lands on it. It returns early while no view is cached.
        /// </summary>
        public void ClearItem(bool hide = false)
        {
            if (hide)
            {
                Hide();
            }
            if (mViewer == null)
            {
                return;
            }
            if (null != ScriptManager.GetInstance().CommonRsc.DefaultTextureLandscape)
            {
                mViewer.Poster.material.mainTexture = ScriptManager.GetInstance().CommonRsc.DefaultTextureLandscape;
            }

            mThumbRequestId++;
            mViewer.Time.text = string.Empty;
            mViewer.Title.text = string.Empty;
        }

        /// <summary>
        /// Ignored in edit mode, where the button shows the selection mark instead. Otherwise the
        /// title scrolls and the play button appears without the mask.
        /// </summary>
        void OnOver(object param)
        {
            if (mListPage.bEditorMode)
            {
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
            ShowPlayBtn(true);
        }

        void OnOut(object param)
        {
            if (mListPage.bEditorMode)
            {
                return;
            }
            if (param is LoopedText)
            {
                (param as LoopedText).OnOutFocus(0);
            }
            else if (param is ScrollText)
            {
                (param as ScrollText).OnOutFocus(0);
            }
            ShowPlayBtn(false);
        }

        /// <summary>
        /// Outside edit mode, a file kept in iCloud only gets a toast, and any other file clears
        /// hover state and asks the list to play Index. In edit mode the list records the selection
        /// and the mark toggles: Delete_Btn becomes Selected_Btn, and Selected_Btn or Play_Btn
        /// becomes Delete_Btn.
        /// </summary>
        void OnClick(object param)
        {
            if (mListPage.bEditorMode == false)
            {
                if (mData.MediaSourceType == MediaService.MediaFileSourceType.IOSInCloud)
                {
                    mListPage.GetCurrentPageToast().Show("该视频保存在iCloud中，无法播放");
                    return;
                }
                // OnOut(null) skips the text branches but still hides the play button and mask
                // before the list handles the click.
                OnOut(null);
                mListPage.OnClick(Index);
            }
            else
            {
                mListPage.OnSelect(Index);
                mCurStatus = mCurStatus == BtnStatus.Delete_Btn ? BtnStatus.Selected_Btn : BtnStatus.Delete_Btn;
                ResetBtnTexture();
            }
        }

        /// <summary>
        /// Showing needs the cell to be visible, but the texture is reset either way. Hiding always
        /// removes the button and mask and restores the white title.
        /// </summary>
        void ShowPlayBtn(bool bShow, bool showMask = false)
        {
            if (bShow)
            {
                if (mVisible)
                {
                    Util.Show(mViewer.PlayBtn.gameObject);
                    if (showMask)
                    {
                        Util.Show(mViewer.PlayMask);
                        ChanageFontColorWhenMask(true);
                    }
                }
                ResetBtnTexture();
            }
            else
            {
                Util.Hide(mViewer.PlayBtn.gameObject);
                Util.Hide(mViewer.PlayMask);
                ChanageFontColorWhenMask(false);
            }
        }

        /// <summary>
        /// Picks the button texture from mCurStatus, using the shared textures cached in Awake.
        /// </summary>
        public void ResetBtnTexture()
        {
            switch (mCurStatus)
            {
                case BtnStatus.Play_Btn:
                    mViewer.PlayBtn.GetComponent<MeshRenderer>().material.mainTexture = mPlayTexture;
                    break;
                case BtnStatus.Selected_Btn:
                    mViewer.PlayBtn.GetComponent<MeshRenderer>().material.mainTexture = mSelectTexture;
                    break;
                case BtnStatus.Delete_Btn:
                    mViewer.PlayBtn.GetComponent<MeshRenderer>().material.mainTexture = mDeleteTexture;
                    break;
            }
        }
    }
}
