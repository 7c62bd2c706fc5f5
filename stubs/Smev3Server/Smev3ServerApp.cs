// Stands in for the outside SMEV 3 message exchange server: the web host. GET on any path answers the
// WSDL of the exchange (its ports point back at the path asked for); POST on any path takes a SOAP 1.1 or
// 1.2 message (plain or MTOM) and answers from Smev3Exchange.
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Smev3ServerStub
{
    public static class Smev3ServerApp
    {
        public const string DefaultUrl = "http://127.0.0.1:8093";

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var cfg = builder.Configuration;
            builder.WebHost.UseUrls(cfg["Urls"] ?? DefaultUrl);

            var exchange = new Smev3Exchange(
                cfg["Version"] ?? "1.1",
                cfg["FtpRoot"],
                cfg["FtpUser"] ?? "anonymous",
                cfg["FtpPassword"] ?? "guest",
                TimeSpan.FromSeconds(double.TryParse(cfg["RedeliverySeconds"], out var seconds) ? seconds : 60));
            builder.Services.AddSingleton(exchange);

            var app = builder.Build();
            app.MapGet("/{**path}", (HttpContext context) =>
            {
                var location = $"{context.Request.Scheme}://{context.Request.Host}{context.Request.PathBase}{context.Request.Path}";
                return Results.Text(Wsdl.Build(exchange.Version, location), "text/xml", Encoding.UTF8);
            });
            app.MapPost("/{**path}", async (HttpContext context) =>
            {
                var envelope = await SoapMessage.ReadAsync(context.Request);
                var reply = exchange.Handle(envelope);
                context.Response.StatusCode = reply.IsFault ? StatusCodes.Status500InternalServerError : StatusCodes.Status200OK;
                context.Response.ContentType = envelope.ContentType + "; charset=utf-8";
                await context.Response.WriteAsync(reply.Envelope.ToString(System.Xml.Linq.SaveOptions.DisableFormatting), Encoding.UTF8);
            });
            return app;
        }
    }
}
