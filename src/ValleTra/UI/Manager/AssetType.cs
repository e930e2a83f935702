/*
 * Asset kinds the UI manager handles, numbered 0 to 9 in the order listed; Prefab is 0, the
 * default value.
 */
namespace ValleTra.UI.Manager
{
    /// <summary>
    /// 资源类型
    /// </summary>
    public enum AssetType
    {
        Prefab,
        Sprite,
        Texture,
        Material,
        Font,
        Shader,
        Mesh,
        Text,
        Audio,
        ScriptObj,
    }
}
