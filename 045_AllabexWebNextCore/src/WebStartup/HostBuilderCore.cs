using System;
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace Allabex.WebNext.Core.WebStartup;

/// <summary>
/// Makes the builder of a web host: the configuration of the application's folder (appsettings),
/// the environment and the command line, with Autofac as the container, so the host can add its
/// Autofac modules in ConfigureContainer.
/// </summary>
public static class HostBuilderCore
{
    public static WebApplicationBuilder CreateBuilderCore(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = AppContext.BaseDirectory
        });
        builder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
        // Folder the front-end application is served from (setting "webroot"), as the web core's builder sets it.
        Allabex.Core.BaseServiceContext.WebRootPath = builder.Environment.WebRootPath ?? System.IO.Path.Combine(AppContext.BaseDirectory, "wwwroot");
        return builder;
    }
}
