namespace Renvivan.BDD.TaskAction.common
{
    /// <summary>
    /// The products whose installers the step pages look up on the deployment share.
    /// </summary>
    public enum SupportProduct
    {
        OSOT,
        HorizonAgent,
        AppVolumesAgent,
        EvteToTools,
        DEM
    }
}
