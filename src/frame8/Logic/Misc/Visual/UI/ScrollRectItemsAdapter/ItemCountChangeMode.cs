/*
 * How a change in item count is applied (reset, insert or remove); RESET is 0, the default.
 */
namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    public enum ItemCountChangeMode
    {
        RESET,
        INSERT,
        REMOVE,
    }
}
