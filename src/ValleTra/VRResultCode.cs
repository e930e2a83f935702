namespace ValleTra
{
    public enum VRResultCode
    {
        /// <summary>
        /// Zero is the success result.
        /// </summary>
        RESULT_SUCCEED = 0,
    }
}
