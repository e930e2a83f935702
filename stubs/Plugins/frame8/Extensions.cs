// Stand-in for the frame8 adapter's extensions namespace, imported by IScrollRectProxy and GiftGivingWidgetModel; none of its members is used.
namespace frame8.Logic.Misc.Other.Extensions
{
    internal static class ExtensionsNamespace
    {
    }
}
