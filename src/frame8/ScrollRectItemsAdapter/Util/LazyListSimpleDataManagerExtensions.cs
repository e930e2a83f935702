namespace frame8.ScrollRectItemsAdapter.Util
{
    public static class LazyListSimpleDataManagerExtensions
    {
        public static void LazySetNewItems<TItem>(this ILazyListSimpleDataManager<TItem> manager, int count)
        {
            // A null manager throws NullReferenceException when Data is read.
            manager.Data.InitWithNewCount(count);
        }
    }
}
