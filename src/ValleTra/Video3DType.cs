namespace ValleTra
{
/// <summary>
/// 本文件存放与视频类型相关的枚举
/// </summary>
    public enum Video3DType
    {
        /// <summary>
        /// Members of this enum are not interchangeable with the integer typeof3D codes. Horizontal
        /// and vertical have the opposite numbers there.
        /// </summary>
        None=0,//非3D视频，一般的平面视频
        Horizontal=1, // 水平3D视频(如水平VR：horizontal stereo modes, 
        //                          left-right crop factor 2)
        Verticle=2 // 垂直3D视频，简称vr(如垂直VR：vertical stereo modes, 
        //                        leftth-right crop factor 
    }
}
