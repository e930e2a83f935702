using System;
using System.Collections.Generic;
using UnityEngine;
using ValleTra.ThreeD;

namespace ValleTra
{
    /// <summary>
    /// The local video page: the tiles of the scanned videos in the chosen order, the refresh and
    /// delete buttons, the edit bar and the play type dialog.
    /// </summary>
    public class LocalVideoWidget : BaseWidgetCtrl
    {
        /// <summary>
        /// Tiles per page, found as list/item0 to list/item7. The same number is passed to
        /// StartScanMedia.
        /// </summary>
        public const int PageItemCount = 8;

        public bool bEditorMode;

        private readonly List<MediaService.MediaFile> mFiles = new List<MediaService.MediaFile>();
        private readonly HashSet<MediaService.MediaFile> mSelected = new HashSet<MediaService.MediaFile>();
        /// <summary>
        /// NewImport keeps the order in which the scan delivered the files.
        /// </summary>
        private LocalVideoFilter mFilter = LocalVideoFilter.NewImport;
        private int mPage;
        private bool mScanned;
        private bool mScanning;

        private LocalVideoItemCtrl[] mItems;
        private LocalVideoBtnCtrl mBtnCtrl;
        private LocalVideoEditBtnCtrl mEditBtnCtrl;
        private LocalVideoTypeSelectCtrl mTypeSelectCtrl;
        private GameObject mUIMask;
        private GameObject mEmptyTip;

        public override string AbName { get { return LocalVideoPageConfig.mLocalVidePageAssetBundlebName; } }
        public override string AssetName { get { return LocalVideoPageConfig.mLocalVidePagePrefabName; } }
        public override string StatisticsWidgetName { get { return "vr_localvideo_pg"; } }

        public override void OnCreate(Navigator nav)
        {
            Transform root = mWidgetObj.transform;
            mItems = new LocalVideoItemCtrl[PageItemCount];
            for (int i = 0; i < PageItemCount; i++)
            {
                // Each of item0 to item7 must exist under list. A missing one throws when
                // .gameObject is read.
                GameObject item = root.FindChild("list/item" + i).gameObject;
                item.AddComponent<LocalVideoItemView>();
                mItems[i] = item.AddComponent<LocalVideoItemCtrl>();
                mItems[i].Index = (uint)i;
                mItems[i].SetListWidget(this);
                mItems[i].AttachScript();
                mItems[i].Hide();
            }

            mBtnCtrl = root.FindChild(LocalVideoPageConfig.mLocalVidePageControlButtonName).gameObject.AddComponent<LocalVideoBtnCtrl>();
            mBtnCtrl.SetLocalVideoWidget(this);
            mBtnCtrl.EditCB = OnEdit;
            mBtnCtrl.RefreshCB = StartScan;

            mEditBtnCtrl = root.FindChild("localVideoEdit").gameObject.AddComponent<LocalVideoEditBtnCtrl>();
            mEditBtnCtrl.SelectAllCB = SelectAll;
            mEditBtnCtrl.DeleteSelectedCB = DeleteSelected;
            mEditBtnCtrl.gameObject.SetActive(false);

            // The dialog layer is a scene object of the world-space UI; the dialog moves under it.
            if (GameObject.Find("worldspaceUI/DialogLayer") == null)
            {
                GameObject ui = GameObject.Find("worldspaceUI") ?? new GameObject("worldspaceUI");
                new GameObject("DialogLayer").transform.SetParent(ui.transform, false);
            }
            mTypeSelectCtrl = root.FindChild("localVideoType").gameObject.AddComponent<LocalVideoTypeSelectCtrl>();
            mTypeSelectCtrl.m_LocalVideoWidget = this;
            mTypeSelectCtrl.OnSelectVideoTypeCb = OnSelectVideoType;
            mTypeSelectCtrl.gameObject.SetActive(false);

            mUIMask = root.FindChild("uiMask").gameObject;
            mUIMask.SetActive(false);
            mEmptyTip = root.FindChild("emptyTip").gameObject;
        }

        public override void OnShow(Navigator nav)
        {
            mWidgetObj.SetActive(true);
            // Only the first show, or a show after an interrupted scan, scans the disk. Later
            // shows redraw the kept list, and the refresh button rescans.
            if (!mScanned)
            {
                StartScan();
            }
            else
            {
                Refresh();
            }
        }

        public override void OnHide(Navigator nav)
        {
            // Clearing mScanning makes late scan batches get ignored. mScanned stays false after
            // an interrupted scan, so the next show scans again.
            VRServiceManager.GetMediaService().StopScanMedia();
            mScanning = false;
            // OnEdit toggles edit mode, so this leaves edit mode and clears the selection.
            if (bEditorMode)
            {
                OnEdit();
            }
            mWidgetObj.SetActive(false);
        }

        public override void OnFreeze(Navigator nav)
        {
            FreezeAllWidget(true);
        }

        public override void OnUnFreeze(Navigator nav)
        {
            FreezeAllWidget(false);
        }

        public override void OnDestroy(Navigator nav)
        {
            VRServiceManager.GetMediaService().StopScanMedia();
            // The type dialog can sit under the dialog layer instead of the widget, so it is
            // destroyed on its own.
            UnityEngine.Object.Destroy(mTypeSelectCtrl.gameObject);
            UnityEngine.Object.Destroy(mWidgetObj);
        }

        public override void OnMessage(WidgetMessageData messageData)
        {
            if (messageData.messageKey == WidgetMessageKey.SelectLocalVideoFilter)
            {
                // A new filter re-sorts the list and returns to the first page.
                mFilter = (LocalVideoFilter)messageData.param;
                Sort();
                mPage = 0;
                Refresh();
            }
        }

        public Toast GetCurrentPageToast()
        {
            return CurrentPageBaesCtrl.Toast;
        }

        public void StartScan()
        {
            // Every scan starts from an empty file list and an empty selection.
            mScanning = true;
            mFiles.Clear();
            mSelected.Clear();
            VRServiceManager.GetMediaService().StartScanMedia(MediaService.ScanType.Disk, PageItemCount, 30000ul, 2000ul, OnScanMedia);
        }

        private void OnScanMedia(MediaService.MediaFile[] files, MediaService.ScanStatus status)
        {
            // Batches that arrive after a hide or destroy are dropped.
            if (!mScanning)
            {
                return;
            }
            mFiles.AddRange(files);
            // Normal means more batches follow. Any other status ends the scan, and only Error is
            // reported to the refresh button as a failure. Tiles are redrawn after every batch, so
            // they fill while scanning.
            if (status != MediaService.ScanStatus.Normal)
            {
                mScanning = false;
                mScanned = true;
                Sort();
                mPage = 0;
                mBtnCtrl.OnRefreshOver(status == MediaService.ScanStatus.Error);
            }
            Refresh();
        }

        /// <summary>
        /// NewImport keeps the scan order; the others sort by date or by length.
        /// </summary>
        private void Sort()
        {
            Comparison<MediaService.MediaFile> comparison = null;
            switch (mFilter)
            {
                case LocalVideoFilter.Latest:
                    comparison = (a, b) => b.DateTime.CompareTo(a.DateTime);
                    break;
                case LocalVideoFilter.Longest:
                    comparison = (a, b) => b.DurationMS.CompareTo(a.DurationMS);
                    break;
                case LocalVideoFilter.Shortest:
                    comparison = (a, b) => a.DurationMS.CompareTo(b.DurationMS);
                    break;
            }
            if (comparison != null)
            {
                // The sort works on a copy, so mFiles.IndexOf still gives the scan order to break
                // ties.
                List<MediaService.MediaFile> sorted = new List<MediaService.MediaFile>(mFiles);
                // List.Sort is not stable. The index tiebreak keeps equal files, for example two
                // of the same length, in their current order.
                sorted.Sort((a, b) => { int c = comparison(a, b); return c != 0 ? c : mFiles.IndexOf(a).CompareTo(mFiles.IndexOf(b)); });
                mFiles.Clear();
                mFiles.AddRange(sorted);
            }
        }

        private void Refresh()
        {
            if (mItems == null)
            {
                return;
            }
            // Tile i shows file mPage * 8 + i, so page 2, tile 3 shows file 19. A tile past the
            // end is cleared.
            for (int i = 0; i < PageItemCount; i++)
            {
                MediaService.MediaFile file = GetFile((uint)i);
                if (file == null)
                {
                    mItems[i].ClearItem(true);
                    continue;
                }
                mItems[i].UpdateContent(file);
                // Outside edit mode a tile offers play. In edit mode it shows selected or delete,
                // depending on the selection.
                mItems[i].CurStatus = !bEditorMode ? LocalVideoItemCtrl.BtnStatus.Play_Btn
                    : mSelected.Contains(file) ? LocalVideoItemCtrl.BtnStatus.Selected_Btn : LocalVideoItemCtrl.BtnStatus.Delete_Btn;
                mItems[i].Show();
            }
            // The empty tip appears only after a scan has finished with no files.
            mEmptyTip.SetActive(!mScanning && mFiles.Count == 0);
            // The edit button is hidden only when there are no files and edit mode is off, so edit
            // mode can always be left.
            mBtnCtrl.HideEditBtn(mFiles.Count == 0 && !bEditorMode);
            mEditBtnCtrl.EnableDelete(mSelected.Count > 0);
        }

        private MediaService.MediaFile GetFile(uint index)
        {
            int i = mPage * PageItemCount + (int)index;
            return i < mFiles.Count ? mFiles[i] : null;
        }

        /// <summary>
        /// The play button of a tile: asks for the play type of that video.
        /// </summary>
        public void OnClick(uint index)
        {
            // index is relative to the current page.
            if (GetFile(index) == null)
            {
                return;
            }
            // The dialog keeps the page-relative index. OnSelectVideoType resolves it against the
            // page current at that time. The widgets stay frozen and the mask stays up until they
            // are released elsewhere.
            mTypeSelectCtrl.SelectIndex = (int)index;
            FreezeAllWidget(true);
            mUIMask.SetActive(true);
            mTypeSelectCtrl.SetVisible(true);
        }

        public void OnSelect(uint index)
        {
            MediaService.MediaFile file = GetFile(index);
            if (file == null)
            {
                return;
            }
            // Clicking a selected file deselects it, and any other file is added.
            if (!mSelected.Remove(file))
            {
                mSelected.Add(file);
            }
            // The select-all look means every scanned file is selected, across all pages, not just
            // this page.
            mEditBtnCtrl.ExchangeSelectAllTexture(mSelected.Count == mFiles.Count);
            mEditBtnCtrl.EnableDelete(mSelected.Count > 0);
        }

        private void OnEdit()
        {
            // Entering and leaving edit mode both clear the selection.
            bEditorMode = !bEditorMode;
            mSelected.Clear();
            mEditBtnCtrl.ResetSelectBtn();
            mEditBtnCtrl.gameObject.SetActive(bEditorMode);
            Refresh();
        }

        private void SelectAll(bool all)
        {
            mSelected.Clear();
            if (all)
            {
                // Selects the files of every page, not only the visible ones.
                mSelected.UnionWith(mFiles);
            }
            Refresh();
        }

        private void DeleteSelected()
        {
            if (mSelected.Count == 0)
            {
                return;
            }
            List<string> paths = new List<string>();
            foreach (MediaService.MediaFile file in mSelected)
            {
                paths.Add(file.Path);
            }
            VRServiceManager.GetMediaService().DeleteFiles(paths.ToArray());
            // The list drops the selected files right after the delete request, whatever
            // DeleteFiles does with them.
            mFiles.RemoveAll(mSelected.Contains);
            mSelected.Clear();
            mEditBtnCtrl.ResetSelectBtn();
            // If the current page now starts past the end, step back one page. With 9 files on
            // page 1, deleting file 8 leaves 8 files, and 1 * 8 >= 8 moves to page 0.
            if (mPage * PageItemCount >= mFiles.Count && mPage > 0)
            {
                mPage--;
            }
            // The toast text reads "deleted successfully".
            GetCurrentPageToast().Show("删除成功");
            Refresh();
        }

        public void FreezeAllWidget(bool freeze)
        {
            if (freeze)
            {
                Util.DisableCollider(mWidgetObj);
            }
            else
            {
                Util.EnableCollider(mWidgetObj);
            }
        }

        public void CloseUIMask()
        {
            mUIMask.SetActive(false);
        }

        /// <summary>
        /// type: 0 normal, 1 3D (left-right), 2 panorama (360).
        /// </summary>
        private void OnSelectVideoType(int index, int type)
        {
            MediaService.MediaFile file = GetFile((uint)index);
            // The dialog is hidden first, so it closes even when the file is no longer on the
            // current page.
            mTypeSelectCtrl.SetVisible(false);
            if (file == null)
            {
                return;
            }
            // Any type other than 1 or 2 plays as a plain, flat video.
            int video3DType = type == 1 ? (int)Video3DType.Horizontal : (int)Video3DType.None;
            int panoramaType = type == 2 ? (int)VideoType.Panorama360 : (int)VideoType.Normal;
            VideoPlayData.VideoInfoData videoInfo = new VideoPlayData.VideoInfoData(file.Path, file.Name, 0, 0, 0, 0, 0, 0, video3DType, panoramaType, null);
            ViewMgr.SwithchToView(ViewType.PlayFilm, PageType.VideoPage, WidgetType.LocalVideoList, videoInfo);
        }
    }
}
