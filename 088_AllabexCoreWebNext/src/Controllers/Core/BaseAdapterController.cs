namespace Allabex.Core.WebNext.Controllers.Core;

/// <summary>
/// Base of a controller built around one adapter.
/// </summary>
public abstract class BaseAdapterController<TAdapter> : BaseController
{
    protected BaseAdapterController(AdapterControllerDeps<TAdapter> deps)
        : base(deps)
    {
        Adapter = deps.Adapter;
    }

    protected TAdapter Adapter { get; }
}
