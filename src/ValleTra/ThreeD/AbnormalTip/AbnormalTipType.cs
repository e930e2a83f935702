/*
 * Kinds of abnormal-state tip, numbered 0 to 3 in the order listed, with None as the default.
 */
namespace ValleTra.ThreeD.AbnormalTip
{
    public enum AbnormalTipType
    {
        //正常
        None,
        //无网络
        NoNetwork,
        //无内容
        NoContent,
        //用户模式异常，如未注册，未登录等
        UserMode,
    }
}
