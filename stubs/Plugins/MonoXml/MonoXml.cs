// Stand-in for Mono.Xml: the namespace PrimaryRecommendModel imports; none of its types is used.
namespace Mono.Xml
{
    internal static class MonoXmlNamespace
    {
    }
}
