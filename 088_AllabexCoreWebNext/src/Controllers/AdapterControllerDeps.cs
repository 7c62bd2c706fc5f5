using Allabex.Core.WebNext.Models.Core;
using Allabex.DbClient.Interfaces;
using Microsoft.Extensions.Logging;

namespace Allabex.Core.WebNext.Controllers;

/// <summary>
/// Dependencies of a controller built around one adapter.
/// </summary>
public class AdapterControllerDeps<TAdapter> : BaseControllerDeps
{
    public AdapterControllerDeps(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, TAdapter adapter)
        : base(loggerFactory, userSessionAccessor)
    {
        Adapter = adapter;
    }

    /// <summary>
    /// Dependencies with the proxy the adapter's calls are run through.
    /// </summary>
    public AdapterControllerDeps(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, TAdapter adapter, IProxy<TAdapter> adapterProxy)
        : this(loggerFactory, userSessionAccessor, adapter)
    {
        AdapterProxy = adapterProxy;
    }

    public TAdapter Adapter { get; }

    /// <summary>
    /// Runs calls on the adapter; null when the dependencies were made without one.
    /// </summary>
    public IProxy<TAdapter> AdapterProxy { get; }
}
