/*
 * Runs the GAR connector controllers in a local host against an echoing fake service and checks
 * the requests they send. Echo writes back the method, path, query, authorization or master-token
 * header, and body. GetAsync starts the fake, optionally over TLS, then the connector host
 * configured from the fake's URL, and returns the status and body of one API call. Further tests
 * cover unconfigured services, the throttle filter on a cancelled request and the certificate
 * validator's trust rules.
 */
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Allabex.GarKs.Connector.Attributes;
using Allabex.GarKs.Connector.Controllers;
using Allabex.GarKs.Connector.Extender;
using Allabex.Services.Common.Proxy;
using Allabex.Services.Common.SslPolicy;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Allabex.IdentityModel.Tests;

public class GarKsConnectorTests
{
    /// <summary>Stands in for the outside GAR and GarKs services: answers with what it was sent.</summary>
    static async Task Echo(HttpContext ctx)
    {
        var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
        var echo = $"{ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} {ctx.Request.Headers.Authorization}{ctx.Request.Headers["master-token"]} {body}";
        // Paths under /gar get the echo string itself. Any other path gets a GarKs-style envelope
        // whose success is false when the request names the bad guid, which the connector answers
        // with status 500.
        object answer = ctx.Request.Path.StartsWithSegments("/gar") ? echo
            : new { success = !echo.Contains("guid=bad"), message = echo, version = "1", data = new[] { 1, 2 } };
        await ctx.Response.WriteAsJsonAsync(answer);
    }

    static async Task<(int Status, string Body)> GetAsync(string path, Func<string, Dictionary<string, string>> config, bool tls = false, bool viaProxy = false)
    {
        X509Certificate2 cert = null;
        // A self-signed certificate valid one day either side of now, reloaded from a PFX export
        // so it carries its private key into the fake server.
        if (tls)
        {
            using var rsa = RSA.Create(2048);
            var selfSigned = new CertificateRequest("CN=gar-test", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            cert = X509CertificateLoader.LoadPkcs12(selfSigned.Export(X509ContentType.Pfx), null);
        }
        // The fake starts first because its URL feeds the connector's configuration and, with
        // viaProxy, the proxy setting.
        var (fake, fakeUrl) = await LocalHost.StartAsync(a => a.Run(Echo), cert: cert);
        await using var _ = fake;
        var (host, url) = await LocalHost.StartAsync(a => a.MapControllers(), (s, c) =>
        {
            s.AddControllers().AddApplicationPart(typeof(GarKsController).Assembly);
            s.AddSingleton<IServerCertificateValidator, ServerCertificateValidator>();
            // With the proxy on, the configured service host is not contacted directly: the fake
            // receives the request as proxy and answers it.
            if (viaProxy)
                s.AddSingleton(new ProxyProvider(() => new ProxySettings { UseProxy = true, Server = fakeUrl }));
            s.AddHttpGarKsServiceClient(c);
            s.AddHttpGarServiceClient(c);
        }, config(fakeUrl));
        await using var __ = host;
        using var client = new HttpClient();
        var response = await client.GetAsync(url + "/api/" + path);
        return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    [Theory]
    [InlineData("garks/hints?searchString=Lenina&addressType=1", 200, "POST /ks/addresshint Bearer t1 {\"searchString\":\"Lenina\",\"addressType\":1}")]
    [InlineData("garks/items?addressLevel=7&addressType=1&namePart=Len&path=1.5", 200, "POST /ks/getaddressitems Bearer t1 {\"addressLevel\":7,\"addressType\":1,\"namePart\":\"Len\",\"path\":\"1.5\"}")]
    [InlineData("garks/items/guid/g1?addressType=2", 200, "GET /ks/address?address_type=2&guid=g1 Bearer t1 ")]
    [InlineData("garks/items/id/42?addressType=2", 200, "GET /ks/GetAddressItemById?address_type=2&object_id=42 Bearer t1 ")]
    [InlineData("garks/levels?objectId=7&addressType=1", 200, "GET /ks/levels?object_id=7&address_type=1 Bearer t1 ")]
    [InlineData("garks/items/guid/bad?addressType=2", 500, null)]
    public async Task GarKsRequestsGoToTheTrustedServiceWithBearerToken(string path, int status, string echo)
    {
        // The GarKs fake runs over TLS with the self-signed certificate, so the connector's client
        // has to accept that certificate for these calls to reach it.
        var (code, body) = await GetAsync(path, url => new()
        {
            ["GarKsServiceSettings:Url"] = url + "/ks",
            ["GarKsServiceSettings:Token"] = "t1",
        }, tls: true);
        Assert.Equal(status, code);
        if (echo != null)
            Assert.Equal(echo, JsonDocument.Parse(body).RootElement.GetProperty("message").GetString());
    }

    [Theory]
    [InlineData("gar/hints?searchString=Lenina&addressType=1", "POST /gar/GetAddressHint m1 {\"searchString\":\"Lenina\",\"addressType\":1}")]
    [InlineData("gar/items/id/5?addressType=1", "GET /gar/GetAddressItemById?object_id=5&address_type=1 m1 ")]
    [InlineData("gar/items/guid/g1?addressType=1", "GET /gar/GetAddressItemByGuid?object_guid=g1&address_type=1 m1 ")]
    public async Task GarRequestsGoThroughTheProxyWithMasterToken(string path, string echo)
    {
        // The host name does not resolve: only the proxy (the local fake) can answer.
        var (code, body) = await GetAsync(path, _ => new()
        {
            ["GarServiceSettings:Url"] = "http://gar.invalid/gar",
            ["GarServiceSettings:Token"] = "m1",
        }, viaProxy: true);
        Assert.Equal(200, code);
        Assert.Equal(echo, body);
    }

    [Fact]
    public async Task UnconfiguredServicesAnswer403()
    {
        // With no service settings at all, both connectors answer 403 instead of calling out.
        Assert.Equal(403, (await GetAsync("garks/levels?objectId=1", _ => new())).Status);
        Assert.Equal(403, (await GetAsync("gar/items/id/1", _ => new())).Status);
    }

    [Fact]
    public async Task ThrottleAnswers499WhenTheClientCancels()
    {
        // The request is already cancelled, so the filter has to stop before the action delegate
        // runs and set a 499 status result.
        var http = new DefaultHttpContext { RequestAborted = new CancellationToken(true) };
        var context = new ActionExecutingContext(new ActionContext(http, new RouteData(), new ActionDescriptor()),
            new List<IFilterMetadata>(), new Dictionary<string, object>(), null);
        var called = false;
        // The delegate stands for the action; called staying false shows it never ran.
        await new ThrottleRequestAttribute(2000).OnActionExecutionAsync(context, () => { called = true; return Task.FromResult<ActionExecutedContext>(null); });
        Assert.False(called);
        Assert.Equal(499, ((StatusCodeResult)context.Result).StatusCode);
    }

    [Theory]
    [InlineData("https://gar.test/", true, SslPolicyErrors.RemoteCertificateChainErrors, false)]
    [InlineData("https://other.test/", false, SslPolicyErrors.RemoteCertificateChainErrors, false)]
    [InlineData("https://other.test/", false, SslPolicyErrors.None, true)]
    public void ValidatorIgnoresOnlyTheErrorsATrustedServerAllows(string url, bool checkAuthenticity, SslPolicyErrors errors, bool expected)
    {
        var validator = new ServerCertificateValidator();
        // With authenticity checking on, chain errors fail even for the trusted host. A host that
        // was never added passes only when there are no errors.
        validator.AddTrustServerCertificate("https://gar.test:8443/api", checkRemoteCertificateAuthenticity: checkAuthenticity);
        Assert.Equal(expected, validator.ServerCertificateValidationCallback(new HttpRequestMessage(HttpMethod.Get, url), null, null, errors));
    }
}
