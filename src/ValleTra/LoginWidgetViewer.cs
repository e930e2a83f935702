using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;

namespace ValleTra
{
    /// <summary>
    /// Finds the nodes of the sign-in panel by their paths in the prefab.
    /// </summary>
    public class LoginWidgetViewer : MonoBehaviour
    {
        public MenuButton LoginBtn;
        public MenuButton CloseBtn;
        public Text UserName;
        public Text ErrorTips;
        public GameObject VerifyCode;
        public RawImage VerifyCodeImage;

        /// <summary>
        /// Each name is a path under this object in the prefab. A renamed or moved node makes Find
        /// return null, and the chained call then throws here.
        /// </summary>
        private void Awake()
        {
            LoginBtn = transform.Find("loginBtn").GetComponent<MenuButton>();
            CloseBtn = transform.Find("closeBtn").GetComponent<MenuButton>();
            UserName = transform.Find("userName").GetComponent<Text>();
            ErrorTips = transform.Find("errorTips").GetComponent<Text>();
            VerifyCode = transform.Find("verifyCode").gameObject;
            // The slash reaches the image child of verifyCode.
            VerifyCodeImage = transform.Find("verifyCode/image").GetComponent<RawImage>();
        }
    }
}
