namespace ValleTra
{
    /// <summary>
    /// Only OK, with value 0, is named here.
    /// </summary>
    public enum DordatorErrorCodeStatus
    {
        OK = 0,
    }
}
