/*
 * Callbacks a loop scroll cell receives when given an index's user data and when it is returned.
 */
namespace UnityEngine.UI
{
    public interface ILoopScrollItem
    {
        void ScrollCellIndex(object userData);
        void ScrollCellReturn();
    }
}
