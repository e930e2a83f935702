namespace ValleTra
{
    /// <summary>
    /// Page data status for self data status, that indicates whether the page data is ready to show or how to show.
    public enum PageDataStatus
    {
        /// <summary>
        /// The only error state is negative. The remaining states follow the loading order, from
        /// None at 0 up to ImageDestroyed at 10.
        /// </summary>
        LoadingImageError = -1,
        None = 0,
        Uninitialized,
        LoadingAsset,
        LoadingAssetDone,
        Initialized,
        LoadingData,
        LoadingDataDone,
        LoadingImage,
        LoadingImageDone,
        ImageDestroyed
    }
}
