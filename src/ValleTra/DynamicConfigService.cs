namespace ValleTra
{
    /// <summary>
    /// Status values of GlobalData.DynamicConfig.status, which TVApiService.GetDynamicConfig sets.
    /// </summary>
    public class DynamicConfigService
    {
        public class DynamicConfigStatus
        {
            public const int OK = 0;
            public const int Failed = 1;
        }
    }
}
