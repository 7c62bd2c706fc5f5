/*
 * Remembers task scheduler computers the user connected to, latest first, one entry per name.
 */
namespace Allabex.Core.DomainObjects.LocalItems
{
    public class LocalTaskSchedulerServices : LocalItems<LocalTaskSchedulerService>
    {
    }
}
