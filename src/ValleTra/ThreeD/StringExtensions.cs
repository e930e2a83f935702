namespace ValleTra.ThreeD
{
    public static class StringExtensions
    {
        /// <summary>
        /// True for any string with at least one character. Null and empty give false, and the call
        /// is valid on a null reference.
        /// </summary>
        public static bool IsValid(this string s)
        {
            return !string.IsNullOrEmpty(s);
        }
    }
}
