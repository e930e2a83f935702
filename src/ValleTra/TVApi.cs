namespace ValleTra
{
    public class TVApi
    {
        public enum SEError
        {
            /// <summary>
            /// Zero is success, the same code the native calls return.
            /// </summary>
            SUC = 0,
        }
    }
}
