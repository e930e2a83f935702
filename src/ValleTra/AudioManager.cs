namespace ValleTra
{
    /// <summary>
    /// Plays the UI sounds by their clip names in SoundConfig. The engine stand-in has no audio
    /// output, so a played sound is logged.
    /// </summary>
    public class AudioManager
    {
        private static AudioManager mInstance;

        public static AudioManager Instance()
        {
            if (mInstance == null)
            {
                mInstance = new AudioManager();
            }
            return mInstance;
        }

        public void PlayOnOver()
        {
            Play(SoundConfig.PATH_ONOVER);
        }

        public void PlayVoiceSearch()
        {
            Play(SoundConfig.PATH_VOICE_SEARCH);
        }

        private void Play(string clipName)
        {
            DordatorLog.LogDebugInfo("AudioManager: play " + clipName);
        }
    }
}
