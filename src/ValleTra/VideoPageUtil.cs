using System;

namespace ValleTra
{
    public static class VideoPageUtil
    {
        // albumSourceType of a subscription album, whose uploads are listed newest first.
        private const int SubscriptionSource = 1;

        // Back-door switch of the power test, which plays with the home box and reset view hidden.
        private const string VideoPowerBackDoorPrefStr = "pref_backdoor_video_power";
        private const int VideoPowerHideHomebox = 1;

        public static int GetVideoPowerBackDoorFlag()
        {
            return UnityEngine.PlayerPrefs.GetInt(VideoPowerBackDoorPrefStr, 0);
        }

        public static bool CheckVideoPowerBackDoorIsHideHomebox(int flag)
        {
            return flag == VideoPowerHideHomebox;
        }

        public static void InvokeAction(Action action)
        {
            if (action != null)
            {
                action();
            }
        }

        public static void InvokeAction<T>(Action<T> action, T param)
        {
            if (action != null)
            {
                action(param);
            }
        }

        public static void InvokeAction<T1, T2>(Action<T1, T2> action, T1 param1, T2 param2)
        {
            if (action != null)
            {
                action(param1, param2);
            }
        }

        /// <summary>
        /// Episodes listed newest first: a variety-channel album or a subscription album.
        /// </summary>
        public static bool IsVariety(uint chnId, int albumSourceType)
        {
            return TVApiUtil.GetChannelType(chnId) == TVApiUtil.ChannelType.Variety || albumSourceType == SubscriptionSource;
        }
    }
}
