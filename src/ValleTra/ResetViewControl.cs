/*
 * Places a gaze-selectable reset button around the camera in a head-tracked 3D scene, and resets
 * head tracking when the button is selected. Initialize starts three asynchronous texture loads.
 * LoadAssetDone completes setup only after all three have arrived: it adds the collider,
 * interaction and popout components and subscribes to the main camera raycaster's hit events. Each
 * frame, unless a gate stops it, Update hides the button while the camera pitch is in the excluded
 * band and otherwise moves the button to the camera's current yaw. Before the first reset on the
 * platforms that GetResetViewUsed checks, it can also show an upward guide reticle. The first
 * click stores a PlayerPrefs flag that keeps the guide off from then on and drops the raycaster
 * subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;
using static VRStandardAssets.Utils.Reticle;

namespace ValleTra
{
    public class ResetViewControl : BaseController
    {
        ResetViewViewer mViewer;
        bool mIsButtonActive;
        Texture2D mNormalTexture;
        Texture2D mFocusTexture;
        Texture2D mGuideTexture;

        MeshRenderer mMeshBtnMesh;
        MeshCollider mMeshCollider;
        MeshRenderer mGuideFocusLightMesh;

        /// <summary>
        /// The height stays 3.8, while Update rewrites x and z every frame from the camera yaw.
        /// </summary>
        Vector3 mResetBtnPos = new Vector3(0, 3.8f, 0);
        /// <summary>
        /// Horizontal distance of the button from the world Y axis; Update uses it with the yaw.
        /// </summary>
        float mRadius = 6.492f;
        /// <summary>
        /// Pitch in degrees applied to both the button and the guide light whenever they are
        /// rotated.
        /// </summary>
        float mRotateX = 26.4445f;
        /// <summary>
        /// Pitch values strictly between this and NON_EFFECTIVE_ANGLE_X_MAX hide the button. For
        /// example, an x of 10 or 340 keeps it shown, while 90 hides it.
        /// </summary>
        const float NON_EFFECTIVE_ANGLE_X_MIN = 30;

        const float NON_EFFECTIVE_ANGLE_X_MAX = 326;

        /// <summary>
        /// The guide is only offered while the camera yaw is strictly between 64 and 296. For
        /// example, 180 qualifies, while 30 or 300 does not.
        /// </summary>
        const float GUIDE_EFFECTIVE_ANGLE_Y_MIN = 64;
        const float GUIDE_EFFECTIVE_ANGLE_Y_MAX = 296;

        /// <summary>
        /// PlayerPrefs key that holds 1 once the button has been clicked; the string is used
        /// exactly as written.
        /// </summary>
        const string reset_view_happened = "reset_view_happened ";

        /// <summary>
        /// True while the guide reticle and light are showing. It is cleared by a raycaster hit, a
        /// click, or the camera leaving the pitch or yaw band.
        /// </summary>
        bool mGuideReticleTriged = false;
        /// <summary>
        /// Set by a raycaster hit while the guide is showing, and cleared when the raycaster
        /// reports no valid hit. While it is set, Update does not show the guide again.
        /// </summary>
        bool mValidHitHappened = false;
        /// <summary>
        /// Stays false until all three textures are in, and Update does nothing until then.
        /// </summary>
        bool mLoadAssetDone = false;

        MenuItemPopout mMenuItemPopout;
        /// <summary>
        /// While set, Update returns at once, so it cannot show again the button that SetFreeze
        /// hid.
        /// </summary>
        bool mControlFreeze = false;
        bool mIsPanaroma = false;
        void Awake()
        {
            // When this check returns true, nothing is initialized: no textures load,
            // mLoadAssetDone stays false and Update returns early every frame.
            if (VideoPageUtil.CheckVideoPowerBackDoorIsHideHomebox(VideoPageUtil.GetVideoPowerBackDoorFlag()))
            {
                return;
            }

            Initialize();
        }

        void Initialize()
        {
            mViewer = gameObject.GetComponent<ResetViewViewer>();
            // The three loads may finish in any order. Each callback stores its texture and calls
            // LoadAssetDone, which proceeds only when all three are non-null. If an asset's first
            // object is not a Texture2D, the cast yields null and setup never runs.
            ScriptManager.GetInstance().ResMgr.LoadTexture("reset", "resetNormal", delegate(Object[] objs)
            {
                mNormalTexture = objs[0] as Texture2D;
                LoadAssetDone();
            });

            ScriptManager.GetInstance().ResMgr.LoadTexture("reset", "resetFocus", delegate(Object[] objs)
            {
                mFocusTexture = objs[0] as Texture2D;
                LoadAssetDone();
            });

            ScriptManager.GetInstance().ResMgr.LoadTexture("reset", "guideReset", delegate(Object[] objs)
            {
                mGuideTexture = objs[0] as Texture2D;
                LoadAssetDone();
            });

            SubPanoramaPage panoPage = ScriptManager.GetInstance().SubPanoramaPage;

            // Applies the current panorama state immediately, because the message registered below
            // only covers later changes.
            if (panoPage != null && panoPage.IsOn())
            {
                this.OnPlayVideoType(true);
            }

            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnPlayVideoType, this.OnPlayVideoType);
        }

        void OnPlayVideoType(object obj)
        {
            // The message payload must be a boxed bool; any other type makes this cast throw.
            mIsPanaroma = (bool)obj;

            // The button is hidden only for panorama playback outside the SelectFilm view. Every
            // other combination shows it and enables its collider.
            if (this.mIsPanaroma && ValleTra.ThreeD.ViewManager.GetInstance().CurrentView != ValleTra.ThreeD.ViewType.SelectFilm)
            {
                SetVisibility(false);
                this.BtnSetCollider(false);
            }
            else
            {
                SetVisibility(true);
                this.BtnSetCollider(true);
            }
        }

        void LoadAssetDone()
        {
            // Only a call that finds all three textures present performs the setup below.
            if (mNormalTexture != null && mFocusTexture != null && mGuideTexture != null)
            {
                mLoadAssetDone = true;

                DordatorLog.Log("ResetViewControl: LoadAssetDone!");

                mGuideFocusLightMesh = mViewer.GuideFocusLight.GetComponent<MeshRenderer>();
                FadeInAndFadeOut fadeInOut = mViewer.GuideFocusLight.AddComponent<FadeInAndFadeOut>();
                // The color is captured once, so the fade callback changes only alpha and keeps
                // the material's original RGB.
                var matColor = mGuideFocusLightMesh.material.color;
                fadeInOut.StartEffect((alpha) =>
                    {
                        mGuideFocusLightMesh.material.color = new Color(matColor.r, matColor.g, matColor.b, alpha);
                    }, 0.5f, 0.5f, null, 0.5f, 1.0f, true, 0f);
                // The light starts hidden. Update enables it only while the guide is active, and
                // the hit handler hides it again.
                mGuideFocusLightMesh.enabled = false;

                // The collider is added before the GetComponent lookup below so that mMeshCollider
                // is non-null. SetVisibility and BtnSetCollider compare against it to skip
                // redundant changes.
                mViewer.ResetBtn.AddComponent<MeshCollider>();

                mViewer.ResetBtn.AddComponent<VRInteractiveItem>();
                // MenuButton routes gaze over, gaze out and selection to BtnOnOver, BtnOnOut and
                // BtnOnClick.
                MenuButton btn = mViewer.ResetBtn.AddComponent<MenuButton>();
                btn.SetOnOver(null, BtnOnOver);
                btn.SetOnOut(null, BtnOnOut);
                btn.SetOnSelected(null, BtnOnClick);

                mMenuItemPopout = mViewer.ResetBtn.AddComponent<MenuItemPopout>();
                mMenuItemPopout.Scale = 0.1f;

                mMeshBtnMesh = mViewer.ResetBtn.GetComponent<MeshRenderer>();
                mMeshCollider = mViewer.ResetBtn.GetComponent<MeshCollider>();
                mMeshCollider.enabled = true;
                mMeshBtnMesh.enabled = true;
                TextSetVisibiltiy(false);
                // BtnOnClick removes these subscriptions again the first time the button is used.
                ScriptManager.GetInstance().MainCameraVrEyeRaycaster.OnValidHitHappen += MainCameraVrEyeRaycaster_ValidHitHappenEvent;
                ScriptManager.GetInstance().MainCameraVrEyeRaycaster.OnNoValidHitHappen += MainCameraVrEyeRaycaster_OnNoValidHitHappen;
            }
        }

        private void MainCameraVrEyeRaycaster_OnNoValidHitHappen()
        {
            mValidHitHappened = false;
        }

        void MainCameraVrEyeRaycaster_ValidHitHappenEvent(List<VRInteractiveItem> itemList)
        {
            // Hits are ignored unless the guide is showing; a hit then hides both the guide
            // reticle and the light.
            if (mGuideReticleTriged)
            {
                mGuideReticleTriged = false;

                ScriptManager.GetInstance().CameraReticle.HideGuideReticle();

                mGuideFocusLightMesh.enabled = false;

                // The button gets the focus texture if any hit item's name contains "resetButton",
                // and the normal texture otherwise. With an empty list the texture is left
                // unchanged.
                foreach (VRInteractiveItem item in itemList)
                {
                    if (item.name.Contains("resetButton"))
                    {
                        mMeshBtnMesh.material.mainTexture = mFocusTexture;
                        break;
                    }
                    else
                    {
                        mMeshBtnMesh.material.mainTexture = mNormalTexture;
                    }
                }

                // Stops Update from showing the guide again until the raycaster reports no valid
                // hit.
                mValidHitHappened = true;
            }
        }

        private bool GetResetViewUsed()
        {
            // Outside the two platform checks, the reset counts as already used, so the guide
            // never appears. On those platforms, PlayerPrefs.GetInt returns 0 for a missing key,
            // so the guide stays active until the first click writes 1.
            if (!PlatformManager.CheckIfCardboardiOS() && !PlatformManager.CheckIfCBAndroidCellPhone())
            {
                return true;
            }
            return (PlayerPrefs.GetInt(reset_view_happened) != 0);
        }

        private void WriteConfigResetViewerUsed()
        {
            PlayerPrefs.SetInt(reset_view_happened, 1);
        }

        void Update()
        {
            // Skips all placement in a 2D scene, with head tracking off, on the UFO search page,
            // before the textures load, or while frozen.
            if (ScriptManager.GetInstance().SceneMgr.CurrentSceneType == SceneType.TwoDScene ||
                !mScriptMgr.CameraController.GetHeadTrackEnabled() ||
                UFOPageManager.GetInstance().CurPageName == UFOSubPageNames.UFOSearch ||
                !mLoadAssetDone || mControlFreeze)
            {
                return;
            }
            // While the panorama page is on, the button keeps whatever visibility OnPlayVideoType
            // gave it.
            if (ScriptManager.GetInstance().SubPanoramaPage != null && ScriptManager.GetInstance().SubPanoramaPage.IsOn())
            {
                return;
            }
            // The guide logic runs only before the first reset, and only while no raycaster hit
            // has been seen since the guide was last shown.
            if (!GetResetViewUsed() && !mValidHitHappened)
            {
                var camRotY = ScriptManager.GetInstance().CameraController.CameraView.MainCamera.GetComponent<Transform>().rotation.eulerAngles.y;

                if (camRotY > GUIDE_EFFECTIVE_ANGLE_Y_MIN && camRotY < GUIDE_EFFECTIVE_ANGLE_Y_MAX)
                {
                    // Only an inactive guide is started. If the reticle is already over the
                    // button, the guide is not shown and the flag stays false.
                    if (!mGuideReticleTriged)
                    {
                        //如果没有 处于选中状态
                        if (!mMenuItemPopout.ReticleIsOver)
                        {
                            ScriptManager.GetInstance().CameraReticle.ShowGuideReticle(
                                "向上看可视角复位",
                                GuideReticleDirection.UP,
                                GuideReticleTextPos.BelowReticle);

                            mGuideFocusLightMesh.enabled = true;
                            mMeshBtnMesh.material.mainTexture = mGuideTexture;
                            mGuideReticleTriged = true;
                        }
                        else
                        {
                            mGuideReticleTriged = false;
                        }
                    }
                }
                else if (mGuideReticleTriged)
                {
                    // Leaving the yaw band undoes the guide and restores the normal texture.
                    ScriptManager.GetInstance().CameraReticle.HideGuideReticle();
                    mGuideFocusLightMesh.enabled = false;
                    mMeshBtnMesh.material.mainTexture = mNormalTexture;
                    mGuideReticleTriged = false;
                }
            }

            var camRotX = ScriptManager.GetInstance().CameraController.CameraView.MainCamera.GetComponent<Transform>().rotation.eulerAngles.x;
            // A pitch in the excluded band also cancels any guide, whatever the yaw.
            if (camRotX > NON_EFFECTIVE_ANGLE_X_MIN && camRotX < NON_EFFECTIVE_ANGLE_X_MAX)
            {
                SetVisibility(false);
                BtnSetCollider(false);
                mMeshBtnMesh.material.mainTexture = mNormalTexture;

                mGuideFocusLightMesh.enabled = false;
                mGuideReticleTriged = false;
                ScriptManager.GetInstance().CameraReticle.HideGuideReticle();
            }
            else
            {
                SetVisibility(true);
                BtnSetCollider(true);

                // This yaw comes from the camera controller, not from the main camera transform
                // used for the guide check above.
                float directionY = mScriptMgr.CameraController.GetCameraRotation().eulerAngles.y;
                mViewer.ResetBtn.transform.rotation = Quaternion.Euler(mRotateX, directionY + 180, 0.0F);
                mViewer.GuideFocusLight.transform.rotation = Quaternion.Euler(mRotateX, directionY + 180, 0.0F);
                // Places the button on a circle around the world Y axis at the camera's yaw. For a
                // directionY of 90, the position is about (6.492, 3.8, 0) and the rotation is
                // (26.4445, 270, 0), which is the yaw turned 180 degrees.
                mResetBtnPos.x = mRadius * Mathf.Sin(directionY * Mathf.Deg2Rad);
                mResetBtnPos.z = mRadius * Mathf.Cos(directionY * Mathf.Deg2Rad);
                mViewer.ResetBtn.transform.position = mResetBtnPos;
                mViewer.GuideFocusLight.transform.position = mResetBtnPos;
            }
        }

        /// <summary>
        /// Public switch that sets the button's visibility and its collider together.
        /// </summary>
        public void ColliderSetCollider(bool enableCollider)
        {
            SetVisibility(enableCollider);
            BtnSetCollider(enableCollider);
        }

        /// <summary>
        /// Ignored while the panorama page is on, so the state set by OnPlayVideoType is kept.
        /// Otherwise, freezing hides the button and unfreezing shows it before Update resumes.
        /// </summary>
        public void SetFreeze(bool bfreeze)
        {
            if (ScriptManager.GetInstance().SubPanoramaPage != null && ScriptManager.GetInstance().SubPanoramaPage.IsOn())
            {
                return;
            }
            this.ColliderSetCollider(!bfreeze);
            mControlFreeze = bfreeze;
        }

        public void BtnOnOver(object param)
        {
            // The text follows gaze, and the texture is only swapped once it has loaded.
            Util.Show(mViewer.ResetText, false);
            if (mFocusTexture != null)
            {
                MeshRenderer mesh = mViewer.ResetBtn.GetComponent<MeshRenderer>();
                mesh.material.mainTexture = mFocusTexture;
            }
        }

        public void BtnOnOut(object param)
        {
            Util.Hide(mViewer.ResetText, false);
            if (mNormalTexture != null)
            {
                MeshRenderer mesh = mViewer.ResetBtn.GetComponent<MeshRenderer>();
                mesh.material.mainTexture = mNormalTexture;
            }
        }

        public void BtnOnClick(object param)
        {
            // The head tracker is reset on every click; the block below runs only on the first
            // one.
            mScriptMgr.CameraController.ResetHeadTracker();

            if (!GetResetViewUsed())
            {
                WriteConfigResetViewerUsed();

                mGuideReticleTriged = false;
                mGuideFocusLightMesh.enabled = false;
                ScriptManager.GetInstance().CameraReticle.HideGuideReticle();
                // After the first use the raycaster events are no longer needed, because the guide
                // cannot come back.
                ScriptManager.GetInstance().MainCameraVrEyeRaycaster.OnValidHitHappen -= MainCameraVrEyeRaycaster_ValidHitHappenEvent;
                ScriptManager.GetInstance().MainCameraVrEyeRaycaster.OnNoValidHitHappen -= MainCameraVrEyeRaycaster_OnNoValidHitHappen;
            }

            // 上报
            var page = ValleTra.ThreeD.PageCtrlManager.GetInstance().CurrentPageCtrl != null ? ValleTra.ThreeD.PageCtrlManager.GetInstance().CurrentPageCtrl.StatisticsPageName : string.Empty;
            // The statistics call uses the current page and view names, or empty strings when no
            // page or view controller is active.
            var view = ValleTra.ThreeD.ViewManager.GetInstance().CurrentViewCtrl != null ? ValleTra.ThreeD.ViewManager.GetInstance().CurrentViewCtrl.StatisticsViewName : string.Empty;
            VRServiceManager.GetStatisticService().OnRseatClick(page, "vr_auxiarea", "vr_resview", view, string.Empty, string.Empty);
            DordatorLog.LogError(string.Format("复位投递：rpage={0}，block={1},reset={2},vr_cj={3}", page, "vr_auxiarea", "vr_resview", view));
        }

        void BtnSetVisibility(bool isVisible)
        {
            if (isVisible)
            {
                Util.Show(mViewer.ResetBtn, true);
            }
            else
            {
                Util.Hide(mViewer.ResetBtn, true);
            }
        }

        void BtnSetCollider(bool enableCollider)
        {
            // Skips when the collider already has the requested state. Before the assets load,
            // mMeshCollider is null and the Util call always runs.
            if (mMeshCollider != null && mMeshCollider.enabled == enableCollider)
            {
                return;
            }

            if (enableCollider)
            {
                Util.EnableCollider(mViewer.ResetBtn, true);
            }
            else
            {
                Util.DisableCollider(mViewer.ResetBtn, true);
            }
        }

        void TextSetVisibiltiy(bool isVisible)
        {
            if (isVisible)
            {
                Util.Show(mViewer.ResetText, false);
            }
            else
            {
                Util.Hide(mViewer.ResetText, false);
            }
        }

        // private helper functions
        void SetVisibility(bool isVisible)
        {
            // Compares against the collider's enabled state rather than the mesh, so this must run
            // before BtnSetCollider, as it does in every caller here. If BtnSetCollider changed
            // that collider first, this check would find the state already matching and skip.
            if (mMeshCollider != null && mMeshCollider.enabled == isVisible)
            {
                return;
            }
            BtnSetVisibility(isVisible);
        }
    }
}
