/*
 * Declares a readable and writable Schedule for types that carry one.
 */
namespace Allabex.Core.Scheduling
{
    public interface IScheduled
    {
        Schedule Schedule { get; set; }
    }
}
