/*
 * Download icon states whose explicit values 0 to 3 follow declaration order.
 */
namespace ValleTra
{
    public enum DownloadIconStatus
    {
        DownloadClickable = 0, //下载按钮高亮
        Downloading = 1, //下载中，展示进度条，再次点击暂停下载
        DownloadNot = 2, //未下载，点击可下载
        DownloadFinish = 3, //已下载
    }
}
