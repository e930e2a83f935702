/*
 * Source of barrage messages handed out one at a time by GetNextMsg.
 */
namespace ValleTra.Lanlario
{
    public interface LanlarioBarrageMsg
    {
        BarrageMsg GetNextMsg();
    }
}
