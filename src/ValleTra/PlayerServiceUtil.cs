namespace ValleTra
{
    public static class PlayerServiceUtil
    {
        /// <summary>
        /// Null, with a warning, when the service does not offer the online player functions.
        /// </summary>
        public static SyleVoPlayerService CastSyleVoPlayerService(PlayerService playerService)
        {
            SyleVoPlayerService service = playerService as SyleVoPlayerService;
            if (service == null)
            {
                DordatorLog.LogWarning("PlayerServiceUtil.CastSyleVoPlayerService : " + playerService);
            }
            return service;
        }
    }
}
