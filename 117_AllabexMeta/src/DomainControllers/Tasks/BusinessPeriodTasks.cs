namespace Allabex.Meta.DomainControllers.Tasks
{
    /// <summary>
    /// The tasks of the working business period; the Meta module registers the tasks of the
    /// controllers assembly it lives in.
    /// </summary>
    public static class BusinessPeriodTasks
    {
    }
}
