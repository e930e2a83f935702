/*
 * Sub page names: None 0, then UFOLogin, UFOSearch, UFOSearchEmpty and UFOSearchList as 1 to 4.
 */
namespace ValleTra
{
    /// <summary>
    /// 存储二级页面各Widget部件  
    /// </summary>
    public enum UFOSubPageNames
    {
        None = 0,
        UFOLogin,
        UFOSearch,
        UFOSearchEmpty,
        UFOSearchList
    }
}
