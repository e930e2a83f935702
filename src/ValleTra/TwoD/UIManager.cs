namespace ValleTra.TwoD
{
    /// <summary>
    /// The 2D UI root that NativeMessageManager keeps a reference to.
    /// </summary>
    public class UIManager
    {
    }
}
