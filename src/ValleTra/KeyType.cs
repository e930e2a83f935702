/*
 * Key kinds numbered from Charactor 0 through Delete, Symbol and ToUpper to ToLower 4.
 */
namespace ValleTra
{
    public enum KeyType 
    {
        Charactor = 0,
        Delete,
        Symbol,
        ToUpper,
        ToLower
    }
}
