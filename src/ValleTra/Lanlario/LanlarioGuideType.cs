/*
 * Internal guide states numbered 0 to 10 in declaration order, from GuideStart through gesture and
 * done markers to GuideDone.
 */
namespace ValleTra.Lanlario
{
    /// <summary>
    /// 秀场功能引导状态
    /// </summary>
    enum LanlarioGuideType
    {
        GuideStart = 0,
        SlideRight = 1,
        SlideLeft = 2,
        SlideTop = 3,
        LongPress = 4,
        LongPressEnd = 5,
        HideDone = 6,
        ShowDone = 7,
        VoiceDone = 8,
        ChangeAnchorDone = 9,
        GuideDone = 10,
    }

}
