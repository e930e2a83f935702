/*
 * Reason search shows nothing: NOResult 0 or NetworkError 1.
 */
namespace ValleTra
{
    public enum SearchContentEmptyType
    {
        NOResult = 0,
        NetworkError
    }
}
