namespace ValleTra
{
    /// <summary>
    /// Result codes for an image load: 0 for success, 1 for failure.
    /// </summary>
    public static class ImageLoadResult
    {
        public const int SUCCESS = 0;
        public const int FAIL = 1;
    }
}
