/*
 * Windows subclass that adds nothing to the base live-chat behaviour.
 */
using UnityEngine;


namespace ValleTra
{
    internal class WinLiveChatService : LiveChatService
    {
        public WinLiveChatService() 
        { }
    } // WinLiveChatService

}// namespace ValleTra
