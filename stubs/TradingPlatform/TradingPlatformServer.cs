// Stands in for the outside trading platform's SOAP web service (IRtsWebService, SOAP 1.1 over HTTP)
// that 049's RtsZmoService calls. It signs in the configured users of the configured program
// component and issues their tokens:
//   Authorize / GetUIToken (clientId, schemaVersion, userName, password) -> Status 0, Response <Token>..</Token>;
//     a new token each call, the previous one of the user no longer valid (GetUIToken's rule);
//     an unknown component or a wrong login -> Status 1, Response <Errors><Error><ErrorMessage>..</ErrorMessage></Error></Errors>
//   AuthorizeByToken (clientId, schemaVersion, securityToken) -> Status 0 for the user's current token, else 1
//   any other operation -> Status 1, "operation not supported".
// and the platform's OAuth 2.0 sign-in (authorization code) that 049's GzController.RtsAuth goes through:
//   GET  auth/oauth2/authorize/customer?client_id&state&redirect_uri -> the sign-in form (an unknown client -> 400);
//   POST auth/oauth2/authorize/customer (same query; form userName, password) -> 302 to redirect_uri with code and state
//     (a wrong login -> 401 with the form again);
//   POST api/v2/oauth2/token/customer (form code, client_id, client_secret, redirect_uri) -> {access_token, refresh_token,
//     expires_in} for a code it gave to that client and address, once; else 400 {error}.
// Settings: ClientId, ClientSecret, Users:<login>=<password>.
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

        var codes = new ConcurrentDictionary<string, (string Client, string RedirectUri, string User)>();
        const string AUTHORIZE = "/auth/oauth2/authorize/customer";
        IResult Form(int status) => Results.Content("<form method=\"post\"><input name=\"userName\"/><input name=\"password\" type=\"password\"/></form>",
            "text/html; charset=utf-8", null, status);
        app.MapGet(AUTHORIZE, (string client_id) => client_id == clientId ? Form(200) : Results.BadRequest("Неизвестный клиент"));
        app.MapPost(AUTHORIZE, async (HttpContext context, string client_id, string state, string redirect_uri) =>
        {
            var form = await context.Request.ReadFormAsync();
            if (client_id != clientId)
                return Results.BadRequest("Неизвестный клиент");
            if (!users.TryGetValue(form["userName"].ToString(), out var expected) || expected != form["password"])
                return Form(401);
            var code = Guid.NewGuid().ToString("N");
            codes[code] = (client_id, redirect_uri, form["userName"]);
            var separator = redirect_uri.Contains('?') ? "&" : "?";
            return Results.Redirect($"{redirect_uri}{separator}code={code}&state={Uri.EscapeDataString(state ?? "")}");
        });
        app.MapPost("/api/v2/oauth2/token/customer", async (HttpContext context) =>
        {
            var form = await context.Request.ReadFormAsync();
            if (!codes.TryRemove(form["code"].ToString(), out var issued) || issued.Client != form["client_id"] || form["client_id"] != clientId
                || form["client_secret"] != app.Configuration["ClientSecret"] || issued.RedirectUri != form["redirect_uri"])
                return Results.BadRequest(new { error = "invalid_grant" });
            var token = Guid.NewGuid().ToString("N");
            tokens[issued.User] = token;
            return Results.Json(new { access_token = token, refresh_token = Guid.NewGuid().ToString("N"), expires_in = 3600 });
        });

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
