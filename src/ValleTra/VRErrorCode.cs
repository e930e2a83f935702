namespace ValleTra
{
    public static class VRErrorCode
    {
        /// <summary>
        /// Zero means no error.
        /// </summary>
        public const int QErrorNone = 0;
    }
}
