namespace TipsController
{
    /// <summary>
    /// How many tips to show: as many as fit in the expected loading time, or a fixed count
    /// </summary>
    public enum ShowingMode
    {
        useExpectedLodingTime,
        notUseExpectedLoadingTime
    }
}
