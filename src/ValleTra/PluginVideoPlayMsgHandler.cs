namespace ValleTra
{
    /// <summary>
    /// Takes the play requests that the Cardboard Android plugin sends.
    /// </summary>
    public class PluginVideoPlayMsgHandler
    {
        public void Init()
        {
            TwoDVideoPlayMessageHandler.GetInstance().Init();
        }

        public void HandlePluginMessage(string message)
        {
            TwoDVideoPlayMessageHandler.GetInstance().HandleTwoDPlayMessage(message);
        }
    }
}
