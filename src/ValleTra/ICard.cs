/*
 * Internal card contract exposing a single integer module ID through ModuelID.
 */
namespace ValleTra
{
    interface ICard
    {
        int ModuelID();
    }
}
