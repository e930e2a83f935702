/*
 * Data source for a scroll panel: item count, content by index, and the selected index.
 */
namespace ValleTra
{
    public interface ScrollPanelAdapter
    {
        int count();
        object getContent(int idx);
        int getSelection();
    }
}
