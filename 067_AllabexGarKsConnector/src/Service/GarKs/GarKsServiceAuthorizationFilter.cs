/*
 * Gates GarKsController: if no GarKsService can be resolved, which happens when the
 * GarKsServiceSettings section was absent at registration, the request is ended with 403.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.GarKs.Connector.Service.GarKs
{
    public class GarKsServiceAuthorizationFilter : IAsyncAuthorizationFilter
    {
        private readonly IServiceProvider m_serviceProvider;

        public GarKsServiceAuthorizationFilter(IServiceProvider serviceProvider)
        {
            m_serviceProvider = serviceProvider;
        }

        public Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            var service = m_serviceProvider.GetService<GarKsService>();
            // Leaving Result unset lets the pipeline continue to the action.
            if (service == null)
            {
                context.Result = new StatusCodeResult(403);
            }

            return Task.CompletedTask;
        }
    }
}
