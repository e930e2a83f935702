/*
 * Two selector modes, Up (0) and Down (1), so Up is the default value.
 */
namespace ValleTra.ThreeD.Widgets
{
    public enum SelectorType
    {
        //选择模式上
        Up,
        //选择模式下
        Down,
    }
}
