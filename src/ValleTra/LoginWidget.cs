using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// The 3D sign-in panel. Sign-in itself is done by the phone's passport SDK, which the login
    /// service reads: the sign-in button reports the service's login state to the panel through
    /// LoginCallbackImp, and a verify code image is loaded with VerifyRequestImp handling the
    /// result.
    /// </summary>
    public class LoginWidget : MonoBehaviour
    {
        private LoginWidgetViewer mViewer;
        private LoginCallbackImp mLoginCallback;
        private VerifyRequestImp mVerifyRequest;
        private Texture2D mVerifyCodeTexture;

        private void Awake()
        {
            mViewer = GetComponent<LoginWidgetViewer>();
            mLoginCallback = new LoginCallbackImp(this);
            mVerifyRequest = new VerifyRequestImp(this);
            mViewer.LoginBtn.SetOnSelected(null, OnLoginSelected);
            mViewer.CloseBtn.SetOnSelected(null, obj => LoginController.GetInstance().Hide());
        }

        /// <summary>
        /// An Action param runs once sign-in succeeds.
        /// </summary>
        public void UpdateContent(object param)
        {
            Action onSuccess = param as Action;
            if (onSuccess != null)
            {
                mLoginCallback.SetLoginSuccessCallback(onSuccess);
            }
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
            if (show)
            {
                LoginService loginService = VRServiceManager.GetLoginService();
                mViewer.UserName.text = loginService.IsLogin() ? loginService.GetUserInfo().nick_name : string.Empty;
                mViewer.VerifyCode.SetActive(false);
                SetErrorTips(string.Empty);
                LoginInBtnEnable(!loginService.IsLogin());
            }
        }

        public void Destroy()
        {
            Show(false);
        }

        public void LoginInBtnEnable(bool enable)
        {
            mViewer.LoginBtn.Enabled = enable;
        }

        public void SetErrorTips(string tips)
        {
            mViewer.ErrorTips.text = tips;
        }

        /// <summary>
        /// url is the address of the verify code image.
        /// </summary>
        public void ShowVerifyCode(string url)
        {
            mViewer.VerifyCode.SetActive(true);
            ScriptManager.GetInstance().ImageMgr.GetImageFromUrl(url, (texture, obj) =>
            {
                mVerifyCodeTexture = texture;
                if (texture != null)
                {
                    mVerifyRequest.OnSuccess();
                }
                else
                {
                    mVerifyRequest.OnNetworkError();
                }
            }, false, null);
        }

        public void OnSetVerifyCode()
        {
            mViewer.VerifyCodeImage.texture = mVerifyCodeTexture;
        }

        private void OnLoginSelected(object param)
        {
            LoginInBtnEnable(false);
            if (VRServiceManager.GetLoginService().IsLogin())
            {
                mLoginCallback.OnSuccess();
            }
            else
            {
                mLoginCallback.OnFailed("未登录");
            }
        }
    }
}
