namespace ValleTra
{
    // 11 is the no-network status the content API returns (PrimaryRecommendModel, ListTabWidget).
    public enum WELLALIA_NETWORK_STATUS_CODE
    {
        TASK_RETURN_NO_NETWORK = 11,
    }
}
