/*
 * Handles the result of a verification-code refresh request. On success it tells the widget to
 * take the new code. On failure or a network error it shows a toast on the current page, but only
 * when a current page exists.
 */
namespace ValleTra
{
    using ThreeD;

    public class VerifyRequestImp : LoginService.RequestCallback
    {
        private LoginWidget mLoginWidget;

        public VerifyRequestImp(LoginWidget loginWidget)
        {
            mLoginWidget = loginWidget;
        }

        public void OnSuccess()
        {
            mLoginWidget.OnSetVerifyCode();
        }

        public void OnFailed(string msg)
        {
        	if (PageCtrlManager.GetInstance().CurrentPageBaseCtrl != null) {
        		PageCtrlManager.GetInstance().CurrentPageBaseCtrl.Toast.Show("验证码刷新次数过多,请稍后");
        	}
        }

        public void OnNetworkError()
        {
			if (PageCtrlManager.GetInstance().CurrentPageBaseCtrl != null) {
				PageCtrlManager.GetInstance().CurrentPageBaseCtrl.Toast.Show("验证码返回错误，请检查网络");
			}
        }

    }
}
