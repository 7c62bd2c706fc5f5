/*
 * Base class for async MVC controllers that can also serve directly as an ASP.NET IHttpHandler.
 * ProcessRequest finds the route registered under the subclass's controller name, builds a
 * RequestContext from the current URL and executes the controller. The ExecuteAsync overloads run
 * a delegate on a BackgroundWorker. Each raises AsyncManager's outstanding-operation count before
 * starting the worker; on completion it stores the RunWorkerCompletedEventArgs under the parameter
 * "e" and lowers the count. FinishRequest renders an ActionResult against a bare context and turns
 * any exception into a 500 response.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Allabex.UpdateService.MVC.Controllers
{
    public abstract class AsyncMvcControllerBase : AsyncController, IHttpHandler
    {
        /// <summary>
        /// Holds only the most recently started worker. Each ExecuteAsync call replaces it, and
        /// Dispose disposes only this one.
        /// </summary>
        private BackgroundWorker worker;
        private WebContent webContent;

        /// <summary>
        /// Must return a route name registered in RouteTable.Routes, or ProcessRequest throws
        /// InvalidOperationException.
        /// </summary>
        protected abstract string GetControllerName();

        private bool disposed = false;

        protected AsyncMvcControllerBase()
        {
            this.webContent = new WebContent();
        }

        void IHttpHandler.ProcessRequest(HttpContext httpContext)
        {
            ProcessRequest(httpContext);
        }

        bool IHttpHandler.IsReusable
        {
            // Returning false tells ASP.NET to create a new handler instance for each request.
            get { return false; }
        }

        protected void ExecuteAsync(Action action)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            worker = new BackgroundWorker();
            worker.DoWork += delegate { action(); };
            worker.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs e)
            {
                // AsyncManager passes Parameters entries by name to the matching Completed method,
                // so that method receives a parameter named e. An exception thrown in DoWork
                // arrives as e.Error instead of being thrown.
                base.AsyncManager.Parameters["e"] = e;
                base.AsyncManager.OutstandingOperations.Decrement();
            };

            // starting async-operation
            base.AsyncManager.OutstandingOperations.Increment();
            // The count is raised before the worker starts. That way a worker that finishes at
            // once cannot run the decrement before the operation is registered.
            worker.RunWorkerAsync();
        }

        protected void ExecuteAsync(Action<object> action, object parameters)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            worker = new BackgroundWorker();
            worker.DoWork += delegate(object o, DoWorkEventArgs e)
            {
                action(e.Argument);
            };
            worker.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs e)
            {
                base.AsyncManager.Parameters["e"] = e;
                base.AsyncManager.OutstandingOperations.Decrement();
            };

            // starting async-operation
            base.AsyncManager.OutstandingOperations.Increment();
            // The parameters object reaches the DoWork handler as e.Argument.
            worker.RunWorkerAsync(parameters);
        }

        protected void ExecuteAsync(Func<object, object> func, object parameters)
        {
            if (func == null)
                throw new ArgumentNullException("func");

            worker = new BackgroundWorker();
            worker.DoWork += delegate(object o, DoWorkEventArgs e)
            {
                // The delegate's return value goes to e.Result and reaches the completion method
                // through "e". If func threw, reading e.Result throws instead.
                e.Result = func(e.Argument);
            };
            worker.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs e)
            {
                base.AsyncManager.Parameters["e"] = e;
                base.AsyncManager.OutstandingOperations.Decrement();
            };

            // starting async-operation
            base.AsyncManager.OutstandingOperations.Increment();
            worker.RunWorkerAsync(parameters);
        }

        protected virtual void ProcessRequest(HttpContext httpContext)
        {
            if (httpContext == null)
                throw new ArgumentNullException("httpContext");

            var controllerName = this.GetControllerName();

            // The RouteTable indexer returns null when no route has this name.
            var route = RouteTable.Routes[controllerName];
            if (route == null)
                throw new InvalidOperationException(string.Format("Controller {0} does not registered.", controllerName));

            RequestContext requestContext = this.GetRequestContext(httpContext, route);
            this.Execute(requestContext);
        }

        protected virtual RequestContext GetRequestContext(HttpContext context, RouteBase route)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            if (route == null)
                throw new ArgumentNullException("route");

            var httpContextWrapper = new HttpContextWrapper(context);
            // GetRouteData returns null when the request URL does not match this route.
            var routeData = route.GetRouteData(httpContextWrapper);

            if (routeData == null)
                throw new InvalidOperationException("Controller's route data is not found.");

            return new RequestContext(httpContextWrapper, routeData);
        }

        protected virtual void FinishRequest(HttpContext httpContext, ActionResult actionResult)
        {
            this.FinishRequest(new HttpContextWrapper(httpContext), actionResult);
        }

        protected virtual void FinishRequest(HttpContextBase httpContext, ActionResult actionResult)
        {
            if (httpContext == null)
                throw new ArgumentNullException("httpContext");

            if (actionResult == null)
                throw new ArgumentNullException("actionResult");

            try
            {
                // Only HttpContext is set on this context, so the result gets no route data and no
                // controller.
                ControllerContext controllerContext = new ControllerContext();
                controllerContext.HttpContext = httpContext;
                actionResult.ExecuteResult(controllerContext);
            }
            catch (Exception error)
            {
                // The status is set to 500 and the exception text is written into the response
                // body.
                httpContext.Response.StatusCode = 500;
                httpContext.Response.Write(error.ToString());
            }
        }

        protected override void HandleUnknownAction(string actionName)
        {
            // For a GET to an unknown action "Foo", the message is "Http-GET: Action \"Foo\" not
            // found.". It is written as a 404 result here instead of the base class throwing.
            string error = string.Format("Http-{0}: Action \"{1}\" not found.", HttpContext.Request.HttpMethod, actionName);
            this.FinishRequest(HttpContext, new HttpStatusResult(System.Net.HttpStatusCode.NotFound, error));
        }

        protected override void Dispose(bool disposing)
        {
            // This guard makes any later Dispose call a no-op.
            if (disposed)
                return;

            if (disposing)
            {
                // The worker is disposed only on an explicit Dispose, not on the finalizer path.
                if (worker != null)
                    worker.Dispose();
            }

            base.Dispose(disposing);
            this.disposed = true;
        }
    }
}
