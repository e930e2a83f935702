namespace ValleTra
{
    public abstract class PlayerService : VRService
    {
        // The value is the service id passed to the native player calls.
        public enum PlayerServiceType
        {
            Dordator = 0,
            Litchi,
        }

        // A VIP has a membership type and a membership status "1" (in force).
        public static bool IsVipUser(qv_user_info userInfo)
        {
            return userInfo.vipType > 0 && userInfo.status == "1";
        }
    }
}
