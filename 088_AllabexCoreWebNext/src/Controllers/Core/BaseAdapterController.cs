using Allabex.DbClient.Interfaces;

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
        AdapterProxy = deps.AdapterProxy;
    }

    protected TAdapter Adapter { get; }

    /// <summary>
    /// Runs calls on the controller's adapter.
    /// </summary>
    protected IProxy<TAdapter> AdapterProxy { get; }
}
