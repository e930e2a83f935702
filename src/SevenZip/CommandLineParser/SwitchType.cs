/*
 * Kinds of switch for the command-line parser, numbered from 0 in the order listed, so Simple is
 * the default value.
 */
namespace SevenZip.CommandLineParser
{
    public enum SwitchType
    {
        Simple,
        PostMinus,
        LimitedPostString,
        UnLimitedPostString,
        PostChar,
    }
}
