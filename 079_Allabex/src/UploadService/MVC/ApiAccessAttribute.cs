using System;
using System.Threading.Tasks;
using Allabex.UploadWebService.LoginModel;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Allabex.UploadService.MVC
{
    /// <summary>
    /// Lets an API call through only when LoginManager admits it (signed-in cookie or Basic
    /// credentials, with login attempt lockout); otherwise its status result is the answer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class ApiAccessAttribute : Attribute, IAsyncAuthorizationFilter
    {
        public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            var (isSuccess, result) = await LoginManager.Login(context.HttpContext);
            if (!isSuccess)
            {
                context.Result = result;
            }
        }
    }
}
