/*
 * Click handler signature that receives the item's data, its left-panel type and its index.
 */
namespace ValleTra.ThreeD.Widgets
{
    public delegate void ItemClickCallback(object param, PlayLeftType type,int index);
}
