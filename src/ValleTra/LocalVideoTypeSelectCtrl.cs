/*
 * Runs a dialog where the user picks a video type: normal, 3D or panoramic, passed as 0, 1 and 2.
 * Awake looks up the close button and the three type buttons and binds their existing MenuButton
 * components. A type choice unfreezes the list widget, closes its UI mask, logs a statistics click
 * and calls OnSelectVideoTypeCb with SelectIndex and the type. Closing also hides the dialog and
 * asks the widget to show the local video list again. The caller sets SelectIndex,
 * m_LocalVideoWidget and the callback, then shows the dialog with SetVisible.
 */
using System;
using UnityEngine;
using VRStandardAssets.Menu;

namespace ValleTra
{
    public class LocalVideoTypeSelectCtrl : MonoBehaviour
    {
        private GameObject mCloseBtn;
        private GameObject mCloseBtnText;
        private GameObject mNormalVideoBtn;
        private GameObject m3DVideoBtn;
        private GameObject mPanoramaVideoBtn;
        private GameObject mTextObj;
        /// <summary>
        /// Receives SelectIndex first and the chosen type (0, 1 or 2) second.
        /// </summary>
        public Action<int, int> OnSelectVideoTypeCb;
        public LocalVideoWidget m_LocalVideoWidget;

        /// <summary>
        /// Passed back unchanged to OnSelectVideoTypeCb, and this class never sets it.
        /// </summary>
        public int SelectIndex;

        void Awake()
        {
            mCloseBtn = transform.FindChild("localClose").gameObject;
            mCloseBtnText = mCloseBtn.transform.FindChild("Text").gameObject;
            // These buttons must already carry MenuButton components. GetComponent returns null
            // otherwise, and the bind throws.
            MenuButton menu = mCloseBtn.GetComponent<MenuButton>();
            menu.SetOnSelected(null, OnClickHide);
            menu.SetOnOver(null, OnCloseOver);
            menu.SetOnOut(null, OnCloseOut);

            mNormalVideoBtn = transform.FindChild("localVideotypePT").gameObject;
            menu = mNormalVideoBtn.GetComponent<MenuButton>();
            menu.SetOnSelected(0, SelectVideoType);

            m3DVideoBtn = transform.FindChild("localVideotype3D").gameObject;
            menu = m3DVideoBtn.GetComponent<MenuButton>();
            menu.SetOnSelected(1, SelectVideoType);

            mPanoramaVideoBtn = transform.FindChild("localVideotypeQJ").gameObject;
            menu = mPanoramaVideoBtn.GetComponent<MenuButton>();
            menu.SetOnSelected(2, SelectVideoType);

            mTextObj = transform.FindChild("Text").gameObject;
        }

        private void OnClickHide(object param)
        {
            VRServiceManager.GetStatisticService().OnRseatClick("vr_localplay_type_pg", "vr_conarea", "vr_shutdown", "home", string.Empty, string.Empty);
            DordatorLog.Log("LocalVideoTypeSelectCtrl.OnClickHide");
            SetVisible(false);
            m_LocalVideoWidget.FreezeAllWidget(false);
            m_LocalVideoWidget.CloseUIMask();
            if (m_LocalVideoWidget != null)
            {
                // Asks the widget to show its LocalVideoList widget again through a Navigator
                // whose view and page types are None.
                m_LocalVideoWidget.OnShow(new ThreeD.Navigator(ThreeD.ViewType.None, ThreeD.PageType.None, ThreeD.ViewType.None, ThreeD.PageType.None, ThreeD.WidgetType.LocalVideoList, null, true));
            }
        }

        private void SelectVideoType(object param)
        {
            m_LocalVideoWidget.FreezeAllWidget(false);
            m_LocalVideoWidget.CloseUIMask();
            VRServiceManager.GetStatisticService().OnRseatClick("vr_localplay_type_pg", "vr_conarea", GetRseat((int)param), "home", string.Empty, string.Empty);
            if(OnSelectVideoTypeCb != null)
            {
                OnSelectVideoTypeCb( SelectIndex , (int)param);
            }
        }

        /// <summary>
        /// Each call moves the dialog under worldspaceUI/DialogLayer before showing or hiding it.
        /// The close label is hidden either way and appears only while the close button is hovered.
        /// </summary>
        public void SetVisible(bool bShow)
        {
            gameObject.transform.SetParent(GameObject.Find("worldspaceUI/DialogLayer").transform);
            gameObject.SetActive(bShow);
            SetCollider(bShow);
            mTextObj.SetActive(bShow);
            if (mCloseBtnText != null)
            {
                mCloseBtnText.SetActive(false);
            }
        }

        public void SetCollider(bool enable)
        {
            if (enable)
            {
                Util.EnableCollider(gameObject);
            }
            else
            {
                Util.DisableCollider(gameObject);
            }
        }

        private void OnCloseOver(object param)
        {
            mCloseBtnText.SetActive(true);
        }

        private void OnCloseOut(object param)
        {
            mCloseBtnText.SetActive(false);
        }

        /// <summary>
        /// Maps the type to its statistics seat name, and any other value gives an empty string.
        /// </summary>
        private string GetRseat(int index)
        {
            string menu = string.Empty;
            switch (index)
            {
                case 0:
                    menu = "vr_type_normal";
                    break;
                case 1:
                    menu = "vr_type_3D";
                    break;
                case 2:
                    menu = "vr_panoramic";
                    break;
                default:
                    break;
            }
            return menu;
        }
    }
}
