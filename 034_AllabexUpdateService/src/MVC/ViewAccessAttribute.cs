/*
 * Restricts MVC controller actions using the update service's configuration: when its settings say
 * authorization is not required, every request passes; otherwise only requests whose principal has
 * an authenticated identity pass. The service is supplied through the constructor, or the shared
 * default instance is used.
 */
using System.Web;
using System.Web.Security;
using System.Security.Principal;
using System.Web.Configuration;
using System.Web.Mvc;
using Newtonsoft.Json;
using Allabex.WCF.Common;

using Config = Allabex.UpdateService.Configuration;

namespace Allabex.UpdateService.MVC {
    /// <summary>
    /// Instances of this class are applied to controller actions to control
    /// access to them.
    /// </summary>
    public class ViewAccessAttribute : AuthorizeAttribute {
        private UpdateService fx;

        /// <summary>
        /// Used when the attribute is applied without arguments.
        /// </summary>
        public ViewAccessAttribute() : this(global::Allabex.UpdateService.UpdateService.DefaultInstance) { }

        public ViewAccessAttribute(UpdateService service) {
            this.UpdateService = service;
        }

        protected virtual UpdateService UpdateService {
            get { return this.fx; }
            private set { this.fx = value; }
        }

        /// <summary>
        /// Settings are read on each request rather than cached in the attribute.
        /// </summary>
        protected override bool AuthorizeCore(HttpContextBase httpContext) {
            Config.IConfigFileSettings context = this.UpdateService.Settings;
            if(!context.AuthorizationRequired)
                return true;

            IPrincipal user = httpContext.User;
            // A missing principal is treated as unauthenticated and denied.
            if(user == null) return (false);

            // Any authenticated identity passes, because the Roles and Users properties inherited
            // from AuthorizeAttribute are not checked here.
            if(user.Identity.IsAuthenticated)
                return (true);

            return (false);
        }
    }
}
