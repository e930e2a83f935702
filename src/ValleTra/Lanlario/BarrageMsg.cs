namespace ValleTra.Lanlario
{
    /// <summary>
    /// A chat or "user entered" barrage message of a live show: who, and what was said.
    /// </summary>
    public class BarrageMsg
    {
        public string NickName;
        public string Content;
    }
}
