using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Builds and shows one 3D dialog box over the named page. The prefab loads asynchronously, so
    /// a Show before it has arrived shows it on arrival.
    /// </summary>
    public class AlertDialog
    {
        private readonly string mPageName;
        private readonly DialogType mType;
        private string mMessage = string.Empty;
        private string mPositiveText, mNegativeText;
        private Action mOnPositive, mOnNegative;
        private GameObject mDialogObj;
        /// <summary>
        /// mIsShowing is the wanted visibility, applied when the prefab arrives. mIsDestroyed, set
        /// by Hide, is never cleared.
        /// </summary>
        private bool mIsCreated;
        private bool mIsShowing;
        private bool mIsDestroyed;

        public AlertDialog(string pageName, DialogType type)
        {
            mPageName = pageName;
            mType = type;
        }

        public GameObject DialogObj { get { return mDialogObj; } }

        public void SetMessage(string message)
        {
            mMessage = message;
            if (mDialogObj != null)
            {
                mDialogObj.GetComponent<DialogBox>().SetMessage(message);
            }
        }

        /// <summary>
        /// Button texts and actions are read only when the prefab arrives, so changes made after
        /// that never reach the box.
        /// </summary>
        public void AddPositiveButton(string text, Action onClick)
        {
            mPositiveText = text;
            mOnPositive = onClick;
        }

        public void AddNegativeButton(string text, Action onClick)
        {
            mNegativeText = text;
            mOnNegative = onClick;
        }

        public AlertDialog Create()
        {
            // The prefab is loaded once, and repeated calls return the same dialog.
            if (mIsCreated)
            {
                return this;
            }
            mIsCreated = true;
            ScriptManager.GetInstance().ResMgr.LoadPrefab(DialogBoxConfig.AssetBundleName, DialogBoxConfig.PrefabName, (objs) =>
            {
                GameObject prefab = objs != null && objs.Length > 0 ? objs[0] as GameObject : null;
                // If Hide came before the prefab arrived, the prefab is never instantiated.
                if (mIsDestroyed || prefab == null)
                {
                    return;
                }
                mDialogObj = UnityEngine.Object.Instantiate(prefab) as GameObject;
                mDialogObj.name = DialogBoxConfig.PrefabName + "_" + mType + "_" + mPageName;
                mDialogObj.transform.localPosition = DialogBoxConfig.DefaultPos;
                mDialogObj.transform.localRotation = DialogBoxConfig.DefaultRot;
                DialogBox box = mDialogObj.GetComponent<DialogBox>() ?? mDialogObj.AddComponent<DialogBox>();
                box.Setup(mMessage, mPositiveText, mOnPositive, mNegativeText, mOnNegative);
                // The box is visible on arrival only if Show came first.
                mDialogObj.SetActive(mIsShowing);
            });
            return this;
        }

        public void Show()
        {
            mIsShowing = true;
            if (mDialogObj != null)
            {
                mDialogObj.SetActive(true);
            }
            // The showing message is sent on every call, even when the dialog is already showing
            // or was hidden.
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.On3DDialogShowing, mPageName);
        }

        public void Hide()
        {
            mIsShowing = false;
            // Hide is final. A later Show only sends the showing message, and no box appears.
            mIsDestroyed = true;
            if (mDialogObj != null)
            {
                UnityEngine.Object.Destroy(mDialogObj);
                mDialogObj = null;
            }
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.On3DDialogDismissing, mPageName);
        }
    }
}
