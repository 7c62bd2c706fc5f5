using Allabex.Core.Multithreading;

namespace Allabex.Core.EOD.DomainControllers.Models
{
    /// <summary>
    /// The model of a step ("brick") of an import or export script that runs without a view: the
    /// script runner does the step's work in the background through <see cref="ProcessBrickHandler"/>.
    /// </summary>
    public interface IBaseBrickModel
    {
        bool ProcessBrickHandler(IBackgroundHandler bghandler, out object result, params object[] arguments);
    }
}
