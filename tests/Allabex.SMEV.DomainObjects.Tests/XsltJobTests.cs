/*
 * Checks that XslTransformerHelper follows the xml-stylesheet instruction of an XML file and
 * fetches that stylesheet through KSWebClient from a one-shot HttpListener on the loopback. It
 * must then write the transformed HTML next to the XML with the .html extension. The temp
 * directory belongs to this instance and is deleted with its contents on Dispose.
 */
using System.Net;
using System.Text;
using Allabex.Core.Data;
using Allabex.SMEV.DomainModels.Tools;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The response display of 008: XML turned into HTML with the stylesheet it names, read through
/// the web client (a listener on 127.0.0.1).
/// </summary>
public sealed class XsltJobTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("smev-xslt-").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    [Fact]
    public async Task ApplyXslt_StylesheetNamedByXmlIsDownloadedAndHtmlWrittenBeside()
    {
        using var listener = new HttpListener();
        var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0); // a free port, not a random one that may be taken
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // The server answers a single request with a stylesheet that prints the text of /r/n
        // inside a p element, then closes the response.
        var serve = Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            var xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"html\"/>" +
                      "<xsl:template match=\"/\"><p><xsl:value-of select=\"/r/n\"/></p></xsl:template></xsl:stylesheet>";
            var data = Encoding.UTF8.GetBytes(xsl);
            context.Response.ContentType = "text/xsl; charset=utf-8";
            await context.Response.OutputStream.WriteAsync(data);
            context.Response.Close();
        });
        var xml = Path.Combine(_dir, "response.xml");
        File.WriteAllText(xml, $"<?xml-stylesheet type=\"text/xsl\" href=\"http://127.0.0.1:{port}/show.xsl\"?><r><n>Выписка</n></r>");

        new XslTransformerHelper(dataSource => new KSWebClient(dataSource)).ApplyXslt(new DataSource(new DbClient.ConnectionSettings()), new ApplyXsltArgs { XmlFile = xml });
        // Awaiting serve surfaces any failure of the server task before the output is checked.
        await serve;

        Assert.Contains("<p>Выписка</p>", File.ReadAllText(Path.Combine(_dir, "response.html")));
    }
}
