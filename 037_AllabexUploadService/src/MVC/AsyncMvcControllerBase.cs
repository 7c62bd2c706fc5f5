/*
 * Lets an MVC async controller also serve as a plain IHttpHandler and run work on background
 * threads. As a handler, a request is turned into a RequestContext by looking up the route
 * registered under the name from GetControllerName, and is then run through the normal controller
 * Execute pipeline. Each ExecuteAsync overload runs a delegate on a BackgroundWorker, tied into
 * AsyncManager's outstanding-operation count. When the worker finishes, its completion event args
 * are stored under the parameter name "e" for the completion step. FinishRequest runs an
 * ActionResult directly and turns any failure into a 500 response.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

using System.Net;
namespace Allabex.UploadService.MVC
{
    public abstract class AsyncMvcControllerBase : AsyncController, IHttpHandler
    {
        /// <summary>
        /// Holds the worker from the latest ExecuteAsync call, and each call replaces it; Dispose
        /// releases only this one.
        /// </summary>
        private BackgroundWorker worker;

        protected abstract string GetControllerName();

        #region IHttpHandler Members

        void IHttpHandler.ProcessRequest(HttpContext httpContext)
        {
            ProcessRequest(httpContext);
        }

        /// <summary>
        /// False because each instance keeps per-request state, such as the worker and
        /// AsyncManager, so the runtime must not reuse it across requests.
        /// </summary>
        bool IHttpHandler.IsReusable
        {
            get { return false; }
        }

        #endregion

        #region Methods

        protected void ExecuteAsync(Action action)
        {
            if (action == null) throw new ArgumentNullException("action");

            worker = new BackgroundWorker();
            worker.DoWork += (o, e) => action();
            worker.RunWorkerCompleted += (o, e) =>
            {
                AsyncManager.Parameters["e"] = e;
                AsyncManager.OutstandingOperations.Decrement();
            };
            // The count goes up before the worker starts so that a fast completion cannot
            // decrement it first and end the async action too early.
            AsyncManager.OutstandingOperations.Increment();
            worker.RunWorkerAsync();
        }

        protected void ExecuteAsync(Action<object> action, object parameters)
        {
            if (action == null) throw new ArgumentNullException("action");

            worker = new BackgroundWorker();
            worker.DoWork += (o, e) => action(e.Argument);
            worker.RunWorkerCompleted += (o, e) =>
            {
                AsyncManager.Parameters["e"] = e;
                AsyncManager.OutstandingOperations.Decrement();
            };
            AsyncManager.OutstandingOperations.Increment();
            worker.RunWorkerAsync(parameters);
        }

        protected void ExecuteAsync(Func<object, object> func, object parameters)
        {
            if (func == null) throw new ArgumentNullException("func");

            worker = new BackgroundWorker();
            // The function's return value becomes the worker's Result, so the completion step can
            // read it from the stored event args.
            worker.DoWork += (o, e) => e.Result = func(e.Argument);
            worker.RunWorkerCompleted += (o, e) =>
            {
                AsyncManager.Parameters["e"] = e;
                AsyncManager.OutstandingOperations.Decrement();
            };
            AsyncManager.OutstandingOperations.Increment();
            worker.RunWorkerAsync(parameters);
        }

        protected virtual void ProcessRequest(HttpContext httpContext)
        {
            if (httpContext == null) throw new ArgumentNullException("httpContext");

            var controllerName = GetControllerName();
            // The route must be registered in RouteTable.Routes under exactly the name
            // GetControllerName returns, or the request fails on the next check.
            var route = RouteTable.Routes[controllerName];

            if (route == null) throw new InvalidOperationException(string.Format("Controller {0} does not registered.", controllerName));

            var requestContext = GetRequestContext(httpContext, route);
            Execute(requestContext);
        }

        protected virtual RequestContext GetRequestContext(HttpContext context, RouteBase route)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (route == null) throw new ArgumentNullException("route");

            var httpContextWrapper = new HttpContextWrapper(context);

            // Returns null when the route does not match the request URL, which is reported as an
            // error rather than running without route values.
            var routeData = route.GetRouteData(httpContextWrapper);
            if (routeData == null) throw new InvalidOperationException("Controller's route data is not found.");

            return new RequestContext(httpContextWrapper, routeData);
        }

        protected virtual void FinishRequest(HttpContext httpContext, ActionResult actionResult)
        {
            FinishRequest(new HttpContextWrapper(httpContext), actionResult);
        }

        protected virtual void FinishRequest(HttpContextBase httpContext, ActionResult actionResult)
        {
            if (httpContext == null) throw new ArgumentNullException("httpContext");
            if (actionResult == null) throw new ArgumentNullException("actionResult");

            try
            {
                // The context carries only the HTTP context and has no route data or controller,
                // so the result must not rely on them.
                var context = new ControllerContext();
                context.HttpContext = httpContext;
                actionResult.ExecuteResult(context);
            }
            catch (Exception ex)
            {
                // A failed result still produces a response: status 500, with the exception text
                // written to the body.
                httpContext.Response.StatusCode = 500;
                httpContext.Response.Write(ex.ToString());
            }
        }

        protected override void HandleUnknownAction(string actionName)
        {
            // For a GET to action "Upload", the message reads: Http-GET: Action "Upload" not
            // found.
            var errorMessage = string.Format("Http-{0}: Action \"{1}\" not found.", 
                HttpContext.Request.HttpMethod, actionName);

            FinishRequest(HttpContext, new HttpStatusResult(HttpStatusCode.NotFound, errorMessage));
        }

        #region Dispose pattern

        private bool disposed = false;
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeat Dispose calls do nothing, so the worker and the base class are
            // disposed only once.
            if (disposed) return;

            if (disposing)
            {
                if (worker != null) worker.Dispose();
            }

            base.Dispose(disposing);

            disposed = true;
        }

        #endregion

        #endregion
    }
}
