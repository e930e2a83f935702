namespace ValleTra
{
    /// <summary>
    /// Where a played video was chosen, sent with the play statistics.
    /// </summary>
    public class UiVideoSrcStatistic
    {
        public class VideoSrcStatistic
        {
            public StatisticDict.VideoSourceL1 L1;
            public StatisticDict.VideoSourceL2 L2;
            public string L2Name;
            public string RPage;
            public string Block;

            public VideoSrcStatistic(StatisticDict.VideoSourceL1 l1, StatisticDict.VideoSourceL2 l2, string l2Name, string rpage, string block)
            {
                L1 = l1;
                L2 = l2;
                L2Name = l2Name;
                RPage = rpage;
                Block = block;
            }

            /// <summary>
            /// The text is L1, then the L2 name, page and block, comma-separated. The L2 enum
            /// itself is not written, only L2Name. This text goes to the player as s2.
            /// </summary>
            public override string ToString()
            {
                return StatisticDict.GetVideoSourceL1Str(L1) + "," + StatisticDict.GetVideoSourceL2Str(L2Name) + "," + RPage + "," + Block;
            }
        }
    }
}
