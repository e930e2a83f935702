namespace ValleTra
{
    /// <summary>
    /// Keeps which sub-page of the live scene is current.
    /// </summary>
    public class UFOPageManager
    {
        private static UFOPageManager mInstance;

        public static UFOPageManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new UFOPageManager();
            }
            return mInstance;
        }

        public UFOSubPageNames CurPageName { get; set; }
    }
}
