/*
 * Drives the edit-mode toolbar of the local video list, which holds a select-all toggle and a
 * delete button found as children of this object. Awake loads four button textures from the local
 * video page asset bundle through callbacks. It then adds VR menu components to both children and
 * wires their selection to SelectAll and DeleteSelected. Those handlers log a statistics click and
 * raise SelectAllCB or DeleteSelectedCB, which the owner assigns. The owner keeps the toolbar in
 * step with the list through ExchangeSelectAllTexture, EnableDelete and ResetSelectBtn, which
 * change state and textures without raising callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;

namespace ValleTra
{
    public class LocalVideoEditBtnCtrl : MonoBehaviour
    {
        private GameObject mSelectAll;
        private RawImage mSelectAllImage;
        private GameObject mDelete;
        private RawImage mDeleteImage;
        public Action<bool> SelectAllCB;
        public Action DeleteSelectedCB;

        /// <summary>
        /// True after a select-all, so the next press deselects. While true the button shows the
        /// unselect texture, offering the opposite action.
        /// </summary>
        private bool mCurSelectAllStatus;

        /// <summary>
        /// These are filled by the load callbacks. Texture swaps are skipped while a needed texture
        /// is still null, which leaves the child's current image.
        /// </summary>
        private Texture2D mDeleteDisableText;
        private Texture2D mDeleteText;
        private Texture2D mSelectAllText;
        private Texture2D mUnSelectText;

        void Awake()
        {
            LoadAsset();
            AttachScript();
        }

        void LoadAsset()
        {
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "editDeleteDisable.png", objs => { mDeleteDisableText = objs[0] as Texture2D; });
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "editDelete.png", objs => { mDeleteText = objs[0] as Texture2D; });
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "editSelectall.png", objs => { mSelectAllText = objs[0] as Texture2D; });
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "editUnselectall.png", objs => { mUnSelectText = objs[0] as Texture2D; });
        }

        void AttachScript()
        {
            mSelectAll = transform.FindChild("editSelectall").gameObject;
            mSelectAllImage = mSelectAll.GetComponent<RawImage>();
            mDelete = transform.FindChild("editDelete").gameObject;
            mDeleteImage = mDelete.GetComponent<RawImage>();

            mSelectAll.AddComponent<VRInteractiveItem>();
            mSelectAll.AddComponent<MenuItemPopout>();
            MenuButton menu1 = mSelectAll.AddComponent<MenuButton>();
            menu1.SetOnSelected(null, SelectAll);

            mDelete.AddComponent<VRInteractiveItem>();
            mDelete.AddComponent<MenuItemPopout>();
            menu1 = mDelete.AddComponent<MenuButton>();
            menu1.SetOnSelected(null, DeleteSelected);
        }

        /// <summary>
        /// Sets the toggle state from outside without invoking SelectAllCB, so the next press flips
        /// from this value.
        /// </summary>
        public void ExchangeSelectAllTexture(bool isall)
        {
            mCurSelectAllStatus = isall;
            if (mUnSelectText != null && mSelectAllText != null)
            {
                mSelectAllImage.texture = mCurSelectAllStatus ? mUnSelectText : mSelectAllText;
            }
        }

        /// <summary>
        /// Flips the state before reporting it. From false, a press passes true to SelectAllCB and
        /// shows the unselect texture, and a second press passes false.
        /// </summary>
        public void SelectAll(object param)
        {
            mCurSelectAllStatus = !mCurSelectAllStatus;
            if (mUnSelectText != null && mSelectAllText != null)
            {
                mSelectAllImage.texture = mCurSelectAllStatus ? mUnSelectText : mSelectAllText;
            }
            VRServiceManager.GetStatisticService().OnRseatClick("vr_localvideo_pg", "vr_auxiarea", "vr_allselect", "home", string.Empty, string.Empty);
            if (SelectAllCB != null)
            {
                SelectAllCB.Invoke(mCurSelectAllStatus);
            }
        }

        private void DeleteSelected(object param)
        {
            VRServiceManager.GetStatisticService().OnRseatClick("vr_localvideo_pg", "vr_auxiarea", "vr_delete", "home", string.Empty, string.Empty);
            if (DeleteSelectedCB != null)
            {
                DeleteSelectedCB.Invoke();
            }
        }

        /// <summary>
        /// Turning off the delete child's BoxCollider keeps it from being hit and selected, while
        /// the texture swap only shows the state.
        /// </summary>
        public void EnableDelete(bool enable)
        {
            if (mDelete)
            {
                BoxCollider collider = mDelete.GetComponent<BoxCollider>();
                collider.enabled = enable;
            }

            if (mDeleteDisableText != null && mDeleteText != null)
            {
                mDeleteImage.texture = enable ? mDeleteText : mDeleteDisableText;
            }
        }

        /// <summary>
        /// The state is cleared even while the select-all texture is not yet loaded.
        /// </summary>
        public void ResetSelectBtn()
        {
            if (mSelectAllText != null)
            {
                mSelectAllImage.texture = mSelectAllText;
            }
            mCurSelectAllStatus = false;
        }
    }
}
