/*
 * Internal display states 0 to 9 in pairs: each even value shows or starts something, the next odd
 * one closes or frees it.
 */
namespace ValleTra.Lanlario
{
    /// <summary>
    /// 秀场地主树页面需要显示，绑定反射射线的状况
    /// </summary>
    enum LanlarioSecondModeDisplay
    {
        LoginShow = 0,
        LoginClose = 1,
        GiftBagShow = 2,
        GiftBagClose = 3,
        VoiceListening = 4,
        VoiceFree = 5,
        LightContinues = 6,
        LightFree = 7,
        GiftGivingShow = 8,
        GiftGivingClose = 9,
    }
}
