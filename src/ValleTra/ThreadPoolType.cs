/*
 * Thread pool kinds numbered from PosterImage 0 to VideoPlay 6 in declaration order.
 */
namespace ValleTra
{
    public enum ThreadPoolType
    {
        PosterImage = 0, // 海报图加载
        TVAPI, // 协议请求，登录之类的操作
        IO, // Unity弹出窗口，文件拷贝，文件解压缩等
        AssetDownload, // Asset下载
        Login,
        PrimaryHistory,
        VideoPlay    //播放器PC流程多线程阻塞点
    }
}
