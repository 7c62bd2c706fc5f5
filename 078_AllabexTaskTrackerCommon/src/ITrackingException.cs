/*
 * Contract for exceptions that expose a string ErrorId.
 */
namespace Allabex.TaskTracker.Common;

public interface ITrackingException
{
    string ErrorId { get; }
}
