using System.Collections.Generic;

namespace ValleTra
{
    /// <summary>
    /// Module ids of the cards a page carries: 201 is the home recommend card, 202 the left
    /// recommend card, 203 the right one, 205 the landscape list; the list page tabs are built
    /// from the list modules.
    /// </summary>
    public static class CardUtils
    {
        public const int Module201 = 201;
        public const int Module202 = 202;
        public const int Module203 = 203;
        public const int Module205 = 205;
        public static readonly List<int> mListPageModule = new List<int> { Module205 };
    }
}
