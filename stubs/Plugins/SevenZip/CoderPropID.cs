// Stand-in for the LZMA SDK's coder property ids, the keys of src's ISetCoderProperties.
namespace SevenZip
{
    public enum CoderPropID
    {
        DictionarySize,
        PosStateBits,
        LitContextBits,
        LitPosBits,
        NumFastBytes,
        MatchFinder,
        EndMarker
    }
}
