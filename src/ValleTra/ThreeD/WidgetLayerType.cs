/*
 * Two layers a widget can sit on; UIWidgetLayer is 0, the default value.
 */
namespace ValleTra.ThreeD
{
    public enum WidgetLayerType
    {
        UIWidgetLayer,
        MaskLayer,
    }
}
