using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// The online player service; its players play albums by id. The native player has no
    /// decoder limit, so every bit stream up to 4K is supported.
    /// </summary>
    class DordatorCppPlayerService : CppPlayerService, SyleVoPlayerService
    {
        private string mUid = string.Empty;

        public DordatorCppPlayerService(PlayerService.PlayerServiceType playerServiceType) : base(playerServiceType)
        {
        }

        public override VideoPlayer CreatePlayer()
        {
            // CreatePlayer returns null when the native id is negative.
            int playerId = CreateVideoPlayer((int)mPlayerServiceType);
            DordatorLog.Log("DordatorCppPlayerService.CreatePlayer : " + playerId);
            return playerId >= 0 ? new DordatorCppVideoPlayer(mPlayerServiceType, playerId) : null;
        }

        public override Shader LoadShader()
        {
            return FrameCallbackRenderer.LoadShader();
        }

        protected override string GetInitParam()
        {
            // This service passes no init parameter.
            return string.Empty;
        }

        protected override void OnSDKDownload(object msg)
        {
            // Nothing is done on an SDK download but the log line.
            DordatorLog.Log("DordatorCppPlayerService.OnSDKDownload");
        }

        public void UpdateUserInfo(string uid, string authCookie, int vipType, int status)
        {
            // Only the uid is kept; the cookie, vip type and status are not stored.
            mUid = uid;
            DordatorLog.Log("DordatorCppPlayerService.UpdateUserInfo : " + mUid + ", " + vipType + ", " + status);
        }

        public int GetMaxSupportBitStream()
        {
            // Always 4K, as no decoder limit applies.
            return QvBsRateType.QV_BS_RATE_4K;
        }

        public bool Is3DAudioEnabled()
        {
            return false;
        }

        public string GetLog()
        {
            return string.Empty;
        }
    }
}
