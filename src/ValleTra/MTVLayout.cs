namespace ValleTra
{
    /// <summary>
    /// Data layouts of a card (qv_card_info.dataLayout): Group holds normal albums, the others
    /// live shows.
    /// </summary>
    public static class MTVLayout
    {
        public const int Group = 0;
        public const int PermanentCollection = 1;
        public const int LanlarioVRLive = 2;
        public const int Folanch = 3;
    }
}
