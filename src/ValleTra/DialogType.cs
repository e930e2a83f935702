/*
 * Dialog kinds: None is 0, then Alert, Input and PushMessage as 1 to 3.
 */
namespace ValleTra
{
    public enum DialogType
    {
        None = 0,
        Alert,
        Input,
        PushMessage,
    }
}
