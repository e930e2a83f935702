using UnityEngine;
using UnityEngine.UI;
using ValleTra.ThreeD;
using ValleTra.ThreeD.AbnormalTip;

namespace ValleTra
{
    /// <summary>
    /// Widget showing why a page has nothing to show: error code 11 is "no network", any other
    /// code "no content".
    /// </summary>
    public class AbnormalTip : BaseWidgetCtrl
    {
        public class AbnormalTipParam
        {
            public int errorCode;

            public AbnormalTipParam(int errorCode)
            {
                this.errorCode = errorCode;
            }
        }

        public const int NoNetworkCode = 11;
        public const string NoNetworkText = "Oops, 当前无网络连接请检查";
        public const string NoContentText = "Oops, 暂无内容";

        public override string AbName { get { return AbnormalTipConfig.AssetBundlebName; } }
        public override string AssetName { get { return AbnormalTipConfig.AssetName; } }

        public AbnormalTipType TipType { get; private set; }

        public override void OnShow(Navigator nav)
        {
            AbnormalTipParam param = nav != null ? nav.param as AbnormalTipParam : null;
            // A missing or foreign parameter gives None, which hides the widget.
            TipType = param == null ? AbnormalTipType.None : (param.errorCode == NoNetworkCode ? AbnormalTipType.NoNetwork : AbnormalTipType.NoContent);
            // The prefab must contain a child named "tipText". The text is set even when the
            // widget is about to be hidden.
            mWidgetObj.transform.FindChild("tipText").GetComponent<Text>().text = TipType == AbnormalTipType.NoNetwork ? NoNetworkText : NoContentText;
            mWidgetObj.SetActive(TipType != AbnormalTipType.None);
        }
    }
}
