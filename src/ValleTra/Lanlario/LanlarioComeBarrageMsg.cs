/*
 * Separate source whose GetNextComeMsg hands out come barrage messages one at a time.
 */
namespace ValleTra.Lanlario
{
    public interface LanlarioComeBarrageMsg
    {
        BarrageMsg GetNextComeMsg();
    }
}
