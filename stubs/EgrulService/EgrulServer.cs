// Stands in for the outside legal-entity register (EGRUL) SOAP service.
//   POST /egrul (SOAP 1.1, namespace urn:egrul):
//     <GetEgrul><SearchCode>INN or OGRN</SearchCode></GetEgrul>
//   -> <GetEgrulResponse><Organization><INN/><OGRN/><KPP/><Name/><Address/><Director/><Status/></Organization>...</GetEgrulResponse>
// It answers from the register it holds (egrul.json beside the program, or the file of the setting Data):
// the entities whose INN or OGRN equals the search code. A search code that is not 10 digits (INN) or
// 13 digits (OGRN) is answered with a SOAP fault (HTTP 500), as the register does.
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace EgrulServiceStub;

public static class EgrulServer
{
    public static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    public static readonly XNamespace Egrul = "urn:egrul";

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        var file = app.Configuration["Data"] ?? Path.Combine(AppContext.BaseDirectory, "egrul.json");
        var register = JsonSerializer.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(file));

        app.MapPost("/egrul", async (HttpContext context) =>
        {
            XDocument request;
            try
            {
                request = await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
            }
            catch (System.Xml.XmlException ex)
            {
                return Fault("soap:Client", "Неверный запрос: " + ex.Message);
            }

            var code = request.Descendants(Egrul + "SearchCode").FirstOrDefault()?.Value.Trim() ?? string.Empty;
            if (!Regex.IsMatch(code, @"^(\d{10}|\d{13})$"))
                return Fault("soap:Client", $"Неверный ИНН/ОГРН: '{code}'");

            var found = register.Where(e => e.GetValueOrDefault("INN") == code || e.GetValueOrDefault("OGRN") == code)
                .Select(e => new XElement(Egrul + "Organization", e.Select(p => new XElement(Egrul + p.Key, p.Value))));
            return Envelope(new XElement(Egrul + "GetEgrulResponse", found), StatusCodes.Status200OK);
        });
        return app;
    }

    private static IResult Fault(string code, string message) =>
        Envelope(new XElement(Soap + "Fault", new XElement("faultcode", code), new XElement("faultstring", message)), StatusCodes.Status500InternalServerError);

    private static IResult Envelope(XElement body, int status) =>
        Results.Text(new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body))).ToString(),
            "text/xml; charset=utf-8", System.Text.Encoding.UTF8, status);
}
