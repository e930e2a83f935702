/*
 * Two directions, Up (0) and Down (1), so Up is the default value.
 */
namespace ValleTra.ThreeD
{
    public enum ModeDirection
    {
        //上
        Up,
        //下
        Down
    }
}
