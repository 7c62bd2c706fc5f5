using System.Text;
using Microsoft.AspNetCore.Builder;

namespace Allabex.Core.WebNext;

/// <summary>
/// Start of a web application: <see cref="CreateBuilder{TBuilder}"/> makes the application's own builder
/// for the command line, and <see cref="Build"/> gives the application ready to run.
/// </summary>
public abstract class BaseWebAppBuilder
{
    /// <summary>
    /// Command line the application was started with.
    /// </summary>
    protected string[] Args { get; private set; } = [];

    /// <summary>
    /// Creates the builder of the application for the given command line.
    /// </summary>
    public static TBuilder CreateBuilder<TBuilder>(string[] args) where TBuilder : BaseWebAppBuilder, new()
    {
        // the code pages (Windows-1251) the modules read and write text in, as the old generation's start registers them
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        return new TBuilder { Args = args ?? [] };
    }

    /// <summary>
    /// Reads the configuration, registers the services and builds the request pipeline.
    /// </summary>
    public abstract WebApplication Build();
}
