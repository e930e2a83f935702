/*
 * Keyboard layouts: KeyboardUpperLetter 0 is also the default value, KeyboardLowerLetter 1,
 * KeybordSymbol 2.
 */
namespace ValleTra
{
    public enum KeyboardType
    {
        KeyboardUpperLetter = 0,
        KeyboardLowerLetter,
        KeybordSymbol
    }
}
