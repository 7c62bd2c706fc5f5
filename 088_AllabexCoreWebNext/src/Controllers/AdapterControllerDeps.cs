using Allabex.Core.WebNext.Models.Core;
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

    public TAdapter Adapter { get; }
}
