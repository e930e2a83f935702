namespace ValleTra
{
    public enum PlatformType
    {
        /// <summary>
        /// The values start at 1. TypeCBPlugin carries the same comment as TypeCBiOS.
        /// </summary>
        TypeCBAndroid = 1,          // CardBoard AndroidPhone
        TypeCBiOS,                  // CardBoard iOSPhone
        TypeCBPlugin,               // CardBoard iOSPhone
        TypeGear,                   // GearVR
        TypeAllInOne,               // AllInOne
        TypeCBSpetialAllInOne       // 针对1000点（CB的AllInOne平台）兼容测试用
    }
}
