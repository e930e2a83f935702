/*
 * Move directions; Left is 0, so default(MoveDir) is Left, not None.
 */
namespace UnityEngine.UI
{
    public enum MoveDir
    {
        MoveDir_Left,
        MoveDir_None,
        MoveDir_Right,
    }
}
