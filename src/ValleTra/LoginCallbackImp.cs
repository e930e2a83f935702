/*
 * Receives the outcome of a login attempt from the login service and reflects it on a LoginWidget.
 * Most outcomes re-enable the login button and either clear or set the error text. A needed
 * verification code instead shows the code prompt and disables the button. Actions registered
 * through SetLoginSuccessCallback run first on success, before the widget is updated.
 */
namespace ValleTra
{
    using System;
    using ThreeD;
    using LitJson;

    public class LoginCallbackImp : LoginService.LoginCallback
    {
        private LoginWidget mLoginWidget;
        /// <summary>
        /// Null until SetLoginSuccessCallback is called; because it uses +=, repeated registrations
        /// accumulate and all of them run in registration order.
        /// </summary>
        private Action mSettingLoginSuccessCallback = null;

        public LoginCallbackImp(LoginWidget loginCtrl)
        {
            mLoginWidget = loginCtrl;
        }

        public void OnSuccess()
        {
            if (mSettingLoginSuccessCallback != null) {
                mSettingLoginSuccessCallback ();
            }
            mLoginWidget.LoginInBtnEnable(true);
            mLoginWidget.SetErrorTips(string.Empty);
                VRServiceManager.GetStatisticService().OnRseatClick("vr_fplogin_pg", "vr_conarea", "vr_login_successful", VR_CJ.Current_CJ,string.Empty,string.Empty);
            DordatorLog.LogKeyInfo("LoginWidget.Login Success");
        }
        
        public void OnFailed(string msg)
        {
            DordatorLog.LogKeyInfo("LoginWidget.LoginCallbackImp: On Failed" + msg);
            mLoginWidget.LoginInBtnEnable(true);
            mLoginWidget.SetErrorTips(msg);
        }

        public void OnNetworkError()
        {
            DordatorLog.LogKeyInfo("LoginWidget.LoginCallbackImp: OnNetworkError");
            mLoginWidget.SetErrorTips("网络异常，请检查网络连接");
            mLoginWidget.LoginInBtnEnable(true);
        }

        /// <summary>
        /// Both new-device outcomes leave the widget untouched, so the button keeps whatever state
        /// it had.
        /// </summary>
        public void OnNewDeviceH5()
        {
        }

        public void OnNewDevice()
        {
        }

        public void OnInsecure(string authcookie)
        {
            // The string passed in is shown directly as the error text.
            mLoginWidget.SetErrorTips(authcookie);
            mLoginWidget.LoginInBtnEnable(true);
        }

        public void OnNeedVcode(string msg)
        {
            DordatorLog.LogKeyInfo("LoginWidget.LoginCallbackImp : OnNeedVcode " + msg);
            mLoginWidget.ShowVerifyCode(msg);
            // Unlike every other outcome here, the button is disabled rather than re-enabled.
            mLoginWidget.LoginInBtnEnable(false);
        }

        public void SetLoginSuccessCallback (Action callback)
        {
            this.mSettingLoginSuccessCallback += callback;
        }
    }
}
