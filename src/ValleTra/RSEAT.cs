namespace ValleTra
{
    /// <summary>
    /// Click position tags of user activity reports.
    /// </summary>
    internal class RSEAT
    {
        public static string Previous_RSEAT = string.Empty;
    }
}
