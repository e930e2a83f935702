/*
 * Widget names 0 to 2 with no None member, so the default is UFOLoginWidget.
 */
namespace ValleTra
{
    /// <summary>
    /// 存储二级页面各Widget部件  
    /// </summary>
    public enum UFOWidgetNames
    {
        UFOLoginWidget = 0,
        UFOSearchRecognitionWidget,		//搜索框识别UI
        UFOSearchResuleWidget
    }
}
