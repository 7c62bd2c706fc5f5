/*
 * Holds an active child control and a bool-returning request to activate one.
 */
namespace Allabex.Core.MonoControls
{
    public interface IMonoContainerControl
    {
        MonoControl ActiveControl { get; set; }

        bool ActivateControl(MonoControl active);
    }
}
