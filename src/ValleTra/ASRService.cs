namespace ValleTra
{
    /// <summary>
    /// Speech recognition service.
    /// </summary>
    public class ASRService
    {
        public static bool Initialized { get; private set; }

        public void Release()
        {
            Initialized = false;
        }
    }
}
