namespace ValleTra.Lanlario
{
    /// <summary>
    /// A chat or "user entered" barrage message of a live show.
    /// </summary>
    public class BarrageMsg
    {
    }
}
