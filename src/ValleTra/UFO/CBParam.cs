/*
 * Callback result struct holding an int status, an unsigned count and an untyped ArrayList of
 * shortcut messages.
 */
using System.Collections;

namespace ValleTra.UFO
{
    public struct CbParam
    {
        public int Status;
        public uint Count;
        //快捷消息列表
        public ArrayList ShortCutMessages;    
    }
}
