/*
 * Where loading applies; Both's value 3 equals Top (1) plus Bottom (2).
 */
namespace UnityEngine.UI
{
    public enum LoadingType
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Both = 3,//同时加载左右侧标签
    }
}
