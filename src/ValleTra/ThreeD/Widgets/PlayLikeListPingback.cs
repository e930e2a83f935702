/*
 * Sends click statistics for the related-video list on the video play page to the service returned
 * by VRServiceManager.GetStatisticService(). Each method pairs the fixed page name "vr_videoplay"
 * and block "vr_list" with an rseat string chosen from the PlayLeftType. It then sends one event:
 * item clicks go through OnRseatPositionClick with the item index, and tab and arrow clicks go
 * through OnRseatClick. The methods are static and share no state.
 */
namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Play like list pingback.
    /// </summary>
    public class PlayLikeListPingback
    {
        /// <summary>
        /// Items the click.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="type">Type.</param>
        public static void ItemClick(int index, PlayLeftType type)
        {
            string pageName = "vr_videoplay";
            string block = "vr_list";
            // This starting value equals the GuessLike case, and every handled case overwrites it;
            // the default branch returns without sending, so this value is never sent unchanged.
            string rseat = "vr_related_play";
            switch (type)
            {
                case PlayLeftType.GuessLike:
                    rseat = "vr_related_play";
                    break;
                case PlayLeftType.Related:
                    rseat = "vr_relevant_play";
                    break;
                case PlayLeftType.Subject:
                    rseat = "vr_subject_play";
                    break;
                // Any PlayLeftType other than GuessLike, Related or Subject sends no event at all.
                default:
                    return;
            }

            // The index is sent as decimal text, so item 3 becomes "3"; "cinema" and an empty
            // string fill the remaining two arguments.
            VRServiceManager.GetStatisticService().OnRseatPositionClick(pageName, block, rseat, index.ToString(), "cinema", string.Empty);
        }

        /// <summary>
        /// Labels the click.
        /// </summary>
        /// <param name="type">Type.</param>
        public static void LabelClick(PlayLeftType type)
        {
            string pageName = "vr_videoplay";
            string block = "vr_list";
            // Tab rseats follow the pattern "vr_tab_" plus related, relevant or subject.
            string rseat = "vr_tab_related";
            switch (type)
            {
                case PlayLeftType.GuessLike:
                    rseat = "vr_tab_related";
                    break;
                case PlayLeftType.Related:
                    rseat = "vr_tab_relevant";
                    break;
                case PlayLeftType.Subject:
                    rseat = "vr_tab_subject";
                    break;
                default:
                    return;
            }
            // Tab clicks carry no position, so OnRseatClick gets "cinema" and two empty strings
            // instead of an index.
            VRServiceManager.GetStatisticService().OnRseatClick(pageName, block, rseat, "cinema", string.Empty, string.Empty);
        }

        /// <summary>
        /// Arrows the click.
        /// </summary>
        /// <param name="type">Type.</param>
        public static void ArrowClick(PlayLeftType type)
        {
            string pageName = "vr_videoplay";
            string block = "vr_list";
            // Arrow rseats end in "_pgdown" for all three list types, with no separate value for
            // the up arrow.
            string rseat = "vr_related_pgdown";
            switch (type)
            {
                case PlayLeftType.GuessLike:
                    rseat = "vr_related_pgdown";
                    break;
                case PlayLeftType.Related:
                    rseat = "vr_relevant_pgdown";
                    break;
                case PlayLeftType.Subject:
                    rseat = "vr_subject_pgdown";
                    break;
                default:
                    return;
            }
            VRServiceManager.GetStatisticService().OnRseatClick(pageName, block, rseat, "cinema", string.Empty, string.Empty);
        }
    }
}
