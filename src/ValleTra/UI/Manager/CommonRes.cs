namespace ValleTra.UI.Manager
{
    /// <summary>
    /// 常用资源枚举
    /// </summary>
    public enum CommonRes
    {
        /// <summary>
        /// 2d and 3d
        /// </summary>
        Common,
        /// <summary>
        /// 2D 公共资源
        /// </summary>
        TwoDCommon,
        /// <summary>
        /// 3D 公共shader
        /// </summary>
        ThreeDCommonShader,
        /// <summary>
        /// 3D 公共素材 
        /// </summary>
        ThreeDCommonText,
        /// <summary>
        /// Lua处理
        /// </summary>
        Lua
    }
}
