/*
 * Drives the edit and refresh buttons of a local video page, which respond to gaze hover, hover
 * loss and selection. Awake requests eight textures from an asset bundle and then finds the child
 * objects and attaches hover, out and select handlers to each button. The edit button's label and
 * textures follow the list widget's bEditorMode, so SetLocalVideoWidget must be called before any
 * handler runs. Refresh shows a toast, disables its collider and spins the button in a coroutine
 * until the public OnRefreshOver stops it and restores the idle look.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using VRStandardAssets.Menu;
using ValleTra;

namespace ValleTra
{
    //本地视频按钮ctrl
    public class LocalVideoBtnCtrl : MonoBehaviour
    {
        /// <summary>
        /// Read once in AttachScripts during Awake; after that, HideEditBtn changes the button
        /// directly as well as this flag.
        /// </summary>
        private bool mIsHideEditButton = false;
        private GameObject mEditBtn;
        private Text mEditText;
        private RawImage mEditBtnImg;
        private BoxCollider mEditBtnCollider;
        private GameObject mRefreshBtn;
        private Text mRefreshText;
        private RawImage mRefreshBtnImg;
        private BoxCollider mRefreshBtnCollider;

        /// <summary>
        /// OnEdit invokes this callback before it reads bEditorMode, so the visuals reflect
        /// whatever mode the callback leaves behind.
        /// </summary>
        public System.Action EditCB;
        public System.Action RefreshCB;

        private LocalVideoWidget mListPage;
        private bool mIsShowTips = false;
        /// <summary>
        /// Accumulates in steps of -14 degrees while spinning and is reset to 0 at each refresh
        /// start.
        /// </summary>
        private int mCurrentRotation=0;
        
        //本地视频资源
        private Texture2D mLocalRefreshNormal;
        /// <summary>
        /// These are filled by load callbacks, so they may still be null when first used; most uses
        /// test them first and keep the current texture if one is missing.
        /// </summary>
        private Texture2D mLocalRefreshFocus;
        private Texture2D mLocalRefreshDisabled;
        private Texture2D mLocalRefreshLoading;
        private Texture2D mLocalEditNormal;
        private Texture2D mLocalEditFocus;
        private Texture2D mLocalCloseNormal;
        private Texture2D mLocalCloseFocus;

		void Awake()
        {
            LoadAsset();
            AttachScripts();
        }

        //读取资源
        private void LoadAsset()
        {
            // Each callback keeps only the first loaded object and casts it, so a result that is
            // not a Texture2D leaves the field null.
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "localRefreshNormal.png", delegate (UnityEngine.Object[] objs)
            {
                mLocalRefreshNormal = objs[0] as Texture2D;
            });
            
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "localRefreshFocus.png", delegate (UnityEngine.Object[] objs)
            {
                mLocalRefreshFocus = objs[0] as Texture2D;
            });
            
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "localRefreshLoading.png", delegate (UnityEngine.Object[] objs)
            {
                mLocalRefreshLoading = objs[0] as Texture2D;
            });

            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "localRefreshDisable.png", delegate (UnityEngine.Object[] objs)
            {
                mLocalRefreshDisabled = objs[0] as Texture2D;
            });
            
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "localEditFocus.png", delegate (UnityEngine.Object[] objs)
            {
                mLocalEditFocus = objs[0] as Texture2D;
            });
            
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "localEditNormal.png", delegate (UnityEngine.Object[] objs)
            {
                mLocalEditNormal = objs[0] as Texture2D;
            });
            
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "localCloseNormal.png", delegate (UnityEngine.Object[] objs)
            {
                mLocalCloseNormal = objs[0] as Texture2D;
            });
            
            ScriptManager.GetInstance().ResMgr.LoadTexture(LocalVideoPageConfig.mLocalVidePageAssetBundlebName, "localCloseFocus.png", delegate (UnityEngine.Object[] objs)
            {
                mLocalCloseFocus = objs[0] as Texture2D;
            });
        }

        private void AttachScripts()
        {
            // FindChild returns null for a missing child, so a missing "localEdit" object makes
            // the .gameObject access throw here.
            mEditBtn = transform.FindChild("localEdit").gameObject;
            mEditText = mEditBtn.transform.FindChild("Text").GetComponent<Text>();
            mEditBtnImg = mEditBtn.transform.GetComponent<RawImage>();
            mEditBtnCollider = mEditBtn.transform.GetComponent<BoxCollider>();

            mRefreshBtn = transform.FindChild("localRefresh").gameObject;
            // The refresh label is looked up under this object rather than under the refresh
            // button, so RefreshRotator's rotation does not turn the text.
            mRefreshText = transform.transform.FindChild("localRefreshText").GetComponent<Text>();
            mRefreshBtnImg = mRefreshBtn.transform.GetComponent<RawImage>();
            mRefreshBtnCollider = mRefreshBtn.transform.GetComponent<BoxCollider>();

            this.mEditBtn.AddComponent<VRInteractiveItem>();
            this.mEditBtn.AddComponent<MenuItemPopout>();
            MenuButton edit = this.mEditBtn.AddComponent<MenuButton>();
            edit.SetOnOut(this.mEditBtn, OnOut);
            edit.SetOnOver(this.mEditBtn, OnOver);
            // Selection passes a null parameter, so OnEdit and OnRefresh ignore it; hover and out
            // pass the button object so one handler can tell the two buttons apart.
            edit.SetOnSelected(null, OnEdit);

            this.mRefreshBtn.AddComponent<VRInteractiveItem>();
            this.mRefreshBtn.AddComponent<MenuItemPopout>();
            MenuButton back = this.mRefreshBtn.AddComponent<MenuButton>();
            back.SetOnOut(this.mRefreshBtn, OnOut);
            back.SetOnOver(this.mRefreshBtn, OnOver);
            back.SetOnSelected(null, OnRefresh);

            // This hides the edit button only if the flag was set before Awake ran.
            if (mIsHideEditButton)
            {
                mEditBtn.SetActive(false);
            }
        }

        public void SetLocalVideoWidget(LocalVideoWidget lvw)
        {
            this.mListPage = lvw;
        }

        private void OnEdit(object param)
        {
            if (null != EditCB)
            {
                EditCB();
            }
            // Refresh stays unclickable while the list is in editor mode, and it is enabled again
            // when the mode is left.
            mRefreshBtnCollider.enabled = !mListPage.bEditorMode;
            
            // Outside editor mode the button shows the delete label and edit focus texture and
            // refresh looks normal; in editor mode it shows cancel with the close texture and
            // refresh looks disabled.
            if (!mListPage.bEditorMode)
            {
                mEditText.text = "删除";
                
                if (mLocalRefreshNormal)
                {
                    mRefreshBtnImg.texture = mLocalRefreshNormal;
                }
                mEditBtnImg.texture = mLocalEditFocus;
            }
            else
            {
                mEditText.text = "取消";
                mEditBtnImg.texture = mLocalCloseFocus;
                
                if (mLocalRefreshDisabled)
                {
                    mRefreshBtnImg.texture = mLocalRefreshDisabled;
                }
            }
        }

        private void OnRefresh(object param)
        {

            // Logs the refresh click as a statistic before the callback and the visual changes.
            VRServiceManager.GetStatisticService().OnRseatClick("vr_localvideo_pg", "vr_auxiarea", "vr_refresh", "home", string.Empty, string.Empty);

            if (null != RefreshCB)
            {
                RefreshCB();
            }
            // The tip sets mIsShowTips, which OnRefreshOver later checks before showing the
            // completion toast and hiding the label.
            ShowRefreshTips();
            OnRefreshAnimStart();
        }

        public void ShowRefreshTips()
        {
            mListPage.GetCurrentPageToast().Show("扫描中，完成前请停留在当前页面");
            mIsShowTips = true;
        }

        public void OnRefreshAnimStart()
        {
            if (mLocalRefreshLoading)
            {
                mRefreshBtnImg.texture = mLocalRefreshLoading;
            }
            
            if (mRefreshBtnCollider)
            {
                mRefreshBtnCollider.enabled = false;
            }

            // Each start restarts the angle from zero, and StopAllCoroutines in OnRefreshOver is
            // what ends the spin.
            mCurrentRotation = 0;
            StartCoroutine(RefreshRotator());

            if(mRefreshText)
            {
                mRefreshText.gameObject.SetActive(true);
            }
            // This exact label also serves as the scanning marker in OnOut, which keeps the
            // loading texture and label visible when focus leaves.
            mRefreshText.text = "扫描中";
        }

        IEnumerator RefreshRotator()
        {
            while (true)
            {
                // The button turns 14 degrees per step with a wait of 0.02 seconds, which gives at
                // most about 700 degrees per second. WaitForSeconds cannot resume more than once
                // per frame, so the real speed is lower at low frame rates.
                mCurrentRotation -= 14;
                mRefreshBtn.transform.localRotation = Quaternion.Euler(0f, 0f, mCurrentRotation);
                yield return new WaitForSeconds(0.02f);
            }
        }

        /// <summary>
        /// When bForceEnd is true, the completion toast is skipped but the label, texture, collider
        /// and rotation are still reset.
        /// </summary>
        public void OnRefreshOver(bool bForceEnd)
        {
            if (mIsShowTips)
            {
                if (!bForceEnd)
                {
                    mListPage.GetCurrentPageToast().Show("扫描完成");
                }
                
                mIsShowTips = false;

                if (mRefreshText)
                {
                    mRefreshText.gameObject.SetActive(false);
                    mRefreshText.text = "刷新";
                }
            }

            // With no image reference the method returns early, before the rotation reset and
            // before the coroutines are stopped.
            if (null == mRefreshBtnImg)
            {
                return;
            }
            // In editor mode the refresh texture and disabled collider are left alone, matching
            // what OnEdit set.
            if (mListPage != null && !mListPage.bEditorMode)
            {
                if (mLocalRefreshNormal)
                {
                    mRefreshBtnImg.texture = mLocalRefreshNormal;
                }

                mRefreshBtnCollider.enabled = true;
            }
            
            if (null != mRefreshBtn)
            {
                mRefreshBtn.transform.localRotation = Quaternion.identity;
            }
            
            // This stops RefreshRotator and any other coroutine started on this component.
            StopAllCoroutines();
        }

        private void OnOver(object Param)
        {
            if (null == Param)
            {
                return;
            }
            // Param is the button object that was passed when the handler was attached, and it is
            // compared by reference to find which button gained focus.
            if ((Param as GameObject) == mRefreshBtn)
            {
                if (mLocalRefreshFocus && mRefreshBtnImg)
                {
                    mRefreshBtnImg.texture = mLocalRefreshFocus;
                }
                if (mRefreshText)
                {
                    mRefreshText.gameObject.SetActive(true);
                }
            }
            else if ((Param as GameObject) == mEditBtn)
            {
                // If either edit reference is missing, the hover is ignored and no statistic is
                // logged.
                if (null == mEditText || null == mEditBtnImg)
                {
                    return;
                }
                if (mListPage != null && !mListPage.bEditorMode)
                {
                    // Hovering logs a different statistic per mode: one for entering delete and
                    // one for the cancel action in editor mode.
                    VRServiceManager.GetStatisticService().OnRseatClick("vr_localvideo_pg", "vr_auxiarea", "vr_recycle", "home", string.Empty, string.Empty);
                    
                    mEditText.text = "删除";
                    mEditBtnImg.texture = mLocalEditFocus;
                }
                else
                {
                    VRServiceManager.GetStatisticService().OnRseatClick("vr_localvideo_pg", "vr_auxiarea", "vr_shutdown", "home", string.Empty, string.Empty);
                    
                    mEditText.text = "取消";
                    mEditBtnImg.texture = mLocalCloseFocus; 
                }
                mEditText.gameObject.SetActive(true);
            }
        }

        //loose focus
        private void OnOut(object Param)
        {
            if ((Param as GameObject) == mRefreshBtn)
            {
                // While the label reads the scanning text, losing focus changes nothing, so the
                // loading texture and visible label stay in place.
                if (mRefreshText.text != "扫描中")
                {
                    if (mLocalRefreshNormal)
                    {
                        mRefreshBtnImg.texture = mLocalRefreshNormal;
                    }
                    mRefreshText.gameObject.SetActive(false);
                }
            }
            else if((Param as GameObject) == mEditBtn)
            {
                // The unfocused texture is chosen by mode: edit normal outside editor mode and
                // close normal inside it.
                if (!mListPage.bEditorMode)
                {
                    mEditBtnImg.texture = mLocalEditNormal;
                }
                else
                {
                    mEditBtnImg.texture = mLocalCloseNormal;
                }
                mEditText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The flag is stored for a later Awake. Once the button has been found, the object and its
        /// collider are toggled immediately.
        /// </summary>
        public void HideEditBtn(bool bHide = true)
        {
            this.mIsHideEditButton = bHide;
            
            if (mEditBtn)
            {
                mEditBtn.SetActive(!bHide);
                mEditBtnCollider.enabled = !bHide;
            }
        }

        /// <summary>
        /// This leaves the current texture in place if the normal edit texture has not finished
        /// loading yet.
        /// </summary>
        public void ResetEditBtnTexture()
        {
            if (mEditBtnImg && mLocalEditNormal)
            {
                mEditBtnImg.texture = mLocalEditNormal;
            }
        }

        //隐藏按钮文字
        public void HideText()
        {
            // Each label is hidden only if its reference exists, so this is harmless to call
            // before AttachScripts has run.
            if (mEditText)
            {
                mEditText.gameObject.SetActive(false);
            }
            
            if (mRefreshText)
            {
                mRefreshText.gameObject.SetActive(false);
            }
        }
    }
}
