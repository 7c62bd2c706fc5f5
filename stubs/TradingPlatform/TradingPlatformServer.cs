// Stands in for the outside trading platform's SOAP web service (IRtsWebService, SOAP 1.1 over HTTP)
// that 049's RtsZmoService calls. It signs in the configured users of the configured program
// component and issues their tokens:
//   Authorize / GetUIToken (clientId, schemaVersion, userName, password) -> Status 0, Response <Token>..</Token>;
//     a new token each call, the previous one of the user no longer valid (GetUIToken's rule);
//     an unknown component or a wrong login -> Status 1, Response <Errors><Error><ErrorMessage>..</ErrorMessage></Error></Errors>
//   AuthorizeByToken (clientId, schemaVersion, securityToken) -> Status 0 for the user's current token, else 1
//   any other operation -> Status 1, "operation not supported".
// Settings: ClientId, Users:<login>=<password>.
using System.Collections.Concurrent;
using System.Security;
using System.Xml.Linq;

namespace TradingPlatformStub;

public static class TradingPlatformServer
{
    private const string SERVICE_NS = "http://schemas.rts-tender.ru/BaseTrade-Integration-PublicApi";
    private const string COMMON_NS = "http://basetrade.ru/public/common";
    private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();

        var clientId = app.Configuration["ClientId"];
        var users = app.Configuration.GetSection("Users").GetChildren().ToDictionary(u => u.Key, u => u.Value, StringComparer.OrdinalIgnoreCase);
        var tokens = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        app.MapPost("/{**path}", async (HttpContext context) =>
        {
            var envelope = await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
            var call = envelope.Root!.Element(Soap + "Body")!.Elements().First();
            string Arg(string name) => call.Element(XName.Get(name, SERVICE_NS))?.Value;
            var operation = call.Name.LocalName;

            (int status, string response) = operation switch
            {
                "Authorize" or "GetUIToken" => SignIn(Arg("clientId"), Arg("userName"), Arg("password")),
                "AuthorizeByToken" => Arg("clientId") == clientId && tokens.Values.Contains(Arg("securityToken"))
                    ? (0, $"<Token>{SecurityElement.Escape(Arg("securityToken"))}</Token>")
                    : Error("Токен недействителен"),
                _ => Error($"Операция {operation} не поддерживается")
            };

            XNamespace ns = SERVICE_NS;
            XNamespace a = COMMON_NS;
            var answer = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
                new XElement(Soap + "Body",
                    new XElement(ns + (operation + "Response"),
                        new XElement(ns + (operation + "Result"), new XAttribute(XNamespace.Xmlns + "a", a),
                            new XElement(a + "Response", response),
                            new XElement(a + "Status", status))))));
            return Results.Text(answer.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8");
        });

        (int, string) SignIn(string client, string userName, string password)
        {
            if (client != clientId)
                return Error("Неизвестный программный компонент");
            if (userName == null || !users.TryGetValue(userName, out var expected) || expected != password)
                return Error("Неверное имя пользователя или пароль");
            var token = Guid.NewGuid().ToString("N");
            tokens[userName] = token;
            return (0, $"<Token>{token}</Token>");
        }

        static (int, string) Error(string message) =>
            (1, $"<Errors><Error><ErrorMessage>{SecurityElement.Escape(message)}</ErrorMessage></Error></Errors>");

        return app;
    }
}
