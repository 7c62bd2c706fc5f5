/*
 * An ASP.NET handler that serves as the single entry point of the update service: it registers the
 * two MVC routes and sends each request to the SOAP receiver, to WSDL output, to the admin
 * controller or to the update controller. The tests run in a fixed order and the first match wins.
 * An unmatched request gets 404, and any exception during dispatch is logged and becomes a 500.
 * Responses outside the controllers are produced by running an ActionResult through FinishRequest.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Allabex.UpdateService.MVC;
using Allabex.UpdateService.MVC.Controllers;
using Allabex.UpdateService.SOA;

namespace Allabex.UpdateService
{
  public sealed class ServiceRouter : IHttpHandler
  {
    private UpdateService service;
    private IAdminManager _adminManager;

    public static void RegisterEndpoints(RouteCollection routes)
    {
      if (routes == null)
        throw new ArgumentNullException("routes");

      // Route names equal the controller names, and IsControllerRequest relies on this to look the
      // routes up.
      Route route = routes.MapRoute(
        UpdateController.ControllerName,
        "updateservice.ashx/{Action}", 
        new { controller = UpdateController.ControllerName, action = UpdateController.DefaultActionName },
        new [] { typeof(UpdateController).Namespace });

      route = routes.MapRoute(
        AdminController.ControllerName, "updateservice.ashx/Admin/{Action}", 
        new { controller = AdminController.ControllerName, action = AdminController.DefaultActionName }, 
        new [] { typeof(AdminController).Namespace });
    }

    #region Construction

    /// <summary>
    /// ASP.NET can create the handler through this constructor, which binds it to the shared
    /// default service and admin manager.
    /// </summary>
    public ServiceRouter()
      : this(UpdateService.DefaultInstance, AdminManager.DefaultInstance)
    {
    }

    public ServiceRouter(UpdateService service, IAdminManager adminManager)
    {
      if (service == null)
        throw new ArgumentNullException("service");

      if (adminManager == null)
        throw new ArgumentNullException("adminManager");

      this.service = service;
      this._adminManager = adminManager;
    }

    #endregion

    #region Fields

    private Configuration.IConfigFileSettings Settings
    {
      get { return service.Settings; }
    }
    #endregion

    #region IHttpHandler Members

    bool IHttpHandler.IsReusable
    {
      // Reuse is possible because the fields are set only in the constructor and each request
      // builds its own receiver or controller.
      get { return true; }
    }

    void IHttpHandler.ProcessRequest(HttpContext httpContext)
    {
      RouteRequest(httpContext);
    }

    #endregion

    #region Event handlers

    private void RouteRequest(HttpContext httpContext)
    {
      try
      {
        if (this.Settings.LogHttpRequest)
          LogTrace(httpContext.Request.GetInfo());

        // SOAP is tested before WSDL, so a SOAP POST whose query holds wsdl still goes to the
        // receiver. Admin is tested before Update because updateservice.ashx/Admin also matches
        // the update route with Action=Admin.
        if (httpContext.Request.IsSoapRequest())
        {
          IHttpHandler aspNetReceiver = new UpdateWebServiceReceiver(service);
          aspNetReceiver.ProcessRequest(httpContext);
        }
        else
          if (httpContext.Request.IsWsdlRequest())
          {
            ActionResult actionResult;
            if (this.Settings.WsdlEnabled)
            {
              string wsdlFilePath = httpContext.Server.MapPath(this.Settings.WsdlFile);
              // если в корне сервиса есть вручную созданый WSDL то выдаем его иначе формируем на основе реализации
              if (File.Exists(wsdlFilePath))
              {
                // The configured virtual path is mapped to disk, and a file found there is served
                // as is.
                actionResult = new WsdlResult(File.OpenRead(wsdlFilePath), true);
              }
              else
              {
                // это нужно чтобы убрать из имени wsdl и все get параметры  
                var request = httpContext.Request;
                var uriBuilder = new UriBuilder(request.Url);
                // FilePath leaves out path info and the query is cleared, so
                // .../updateservice.ashx/x?wsdl becomes .../updateservice.ashx as the URI given to
                // GetServiceDescription.
                uriBuilder.Path = request.FilePath;
                uriBuilder.Query = "";

                var aspNetReceiver = new UpdateWebServiceReceiver(service);
                var description = aspNetReceiver.GetServiceDescription(uriBuilder.Uri);

                actionResult = new WsdlResult(description);
              }
            }
            else
            {
              actionResult = new HttpStatusResult(HttpStatusCode.Forbidden, "Service wsdl disabled.");
            }

            FinishRequest(httpContext, actionResult);
          }
          else
            if (httpContext.Request.IsControllerRequest(AdminController.ControllerName))
            {
              IHttpHandler handler = new AdminController(service, _adminManager);
              handler.ProcessRequest(httpContext);
            }
            else
              if (httpContext.Request.IsControllerRequest(UpdateController.ControllerName))
              {
                IHttpHandler handler = new UpdateController(service);
                handler.ProcessRequest(httpContext);
              }
              else
              {
                var actionResult = new HttpStatusResult(HttpStatusCode.NotFound, "Не найден обработчик запроса.");
                FinishRequest(httpContext, actionResult);
              }
      }
      catch (Exception error)
      {
        LogError(error);
        // Exceptions thrown by any branch, including the controllers and the receiver, end up here
        // as a plain-text 500.
        FinishRequest(httpContext, new HttpStatusResult(HttpStatusCode.InternalServerError, "Внутренняя ошибка сервиса.") { ContentType = "text/plain" });
      }
    }

    #endregion

    #region Privat methods

    private void FinishRequest(HttpContext httpContext, ActionResult actionResult)
    {
      try
      {
        // Wrapping the HttpContext in a ControllerContext lets an MVC ActionResult run outside the
        // MVC pipeline. If the result throws, a plain-text 500 is written directly, so a failure
        // while reporting an error is still logged and answered.
        ControllerContext context = new ControllerContext();
        context.HttpContext = new HttpContextWrapper(httpContext);
        actionResult.ExecuteResult(context);
      }
      catch (Exception exception)
      {
        LogError(exception);
        httpContext.Response.StatusCode = 500; // Internal Server Error
        httpContext.Response.ContentType = "text/plain";
        httpContext.Response.Write("Внутренняя ошибка сервиса.");
      }
    }

    private void LogTrace(string text)
    {
      this.service.LogTrace(text);
    }

    private void LogError(Exception error)
    {
      this.service.LogError(error);
    }

    #endregion
  }
}
