/*
 * Player contract: Prepare opens a file with a hardware-decode flag and start position; GetCodec
 * returns two strings.
 */
using Wellalia;

namespace ValleTra
{
    public interface ILitchiPlayer
    {
        bool Prepare(string filePath, bool enableHWDecode, long startPosition);

        WellaliaTuple<string, string> GetCodec();
    }
}
