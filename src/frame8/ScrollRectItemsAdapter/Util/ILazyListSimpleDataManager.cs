/*
 * Contract that exposes a LazyList of items as Data together with a parameterless Refresh method.
 */
namespace frame8.ScrollRectItemsAdapter.Util
{
    public interface ILazyListSimpleDataManager<TItem>
    {
        void Refresh();

        LazyList<TItem> Data { get; }

    }
}
