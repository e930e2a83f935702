namespace ValleTra.UI.Manager
{
    /// <summary>
    /// 资源路径
    /// </summary>
    public enum AssetPosType
    {
        //AB路径
        DataDisk,
        //StreamingAssets路径
        StreamingAsset,
        //Resource路径
        Resources
    }

}
