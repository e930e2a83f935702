namespace ValleTra
{
    public enum LoginType
    {
        NotLogin,
        Lite, // signed in through the passport SDK (LiteLoginService)
    }
}
