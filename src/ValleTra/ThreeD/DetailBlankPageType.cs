/*
 * Blank-state kinds for the detail page; TypeNone is 0, the default value.
 */
namespace ValleTra.ThreeD
{
    public enum DetailBlankPageType
    {
        TypeNone = 0,//无状态
        TypeLoading ,//Loading页面
        TypeNetworkError//网络异常页面
    }
}
