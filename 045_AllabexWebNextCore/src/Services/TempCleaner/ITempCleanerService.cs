/*
 * Exposes a cleaner's enabled flag, period, running state and run count, and runs one cleaning
 * pass asynchronously.
 */
using System;
using System.Threading.Tasks;
namespace Allabex.WebNext.Core.Services.TempCleaner;
public interface ITempCleanerService
{
    bool Enabled { get; }
    TimeSpan Period { get; }
    bool IsExecuting { get; }
    int ExecutionCount { get; }
    Task CleanAsync();
}
