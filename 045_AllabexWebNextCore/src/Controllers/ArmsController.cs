/*
 * Builds one ArmsItem from the requested name and a randomly generated code. It sends the item to
 * the adapter's CreateArmsAsync through the proxy and returns whatever the adapter produces.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Items;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.WebNext.Core.Dto;

namespace Allabex.WebNext.Core.Controllers;

public class ArmsController : BaseController<ArmsAdapter>
{
    public ArmsController(IProxy<ArmsAdapter> adapterProxy,
                          ILoggerFactory      loggerFactory,
                          IUserSessionAccessor userSessionAccessor) : base(adapterProxy, loggerFactory, userSessionAccessor) {}
                          
    public async Task<object> CreateArm(string name, CancellationToken cancellationToken)
    {
        // Check whether the request is valid and return an array of erors
        if (!ModelState.IsValid)
        {
            return ModelStateError();
        }
        var r = new Random();
        var items = new List<INavigationItem>
        {
            new ArmsItem
            {
                Name = name,
                Code = $"ARM_{r.Next(2137483647)}_{r.Next(2137483647)}"
            }
        };
        // The command arguments come from the base controller and are passed to the adapter
        // together with the one-item list.
        var args = CreateCommandArguments();
        // call the backend service request
        return await AdapterProxy.ExecuteAsync(a => a.CreateArmsAsync(args, items, cancellationToken), cancellationToken);
    }
}
