/*
 * Runs an XSLT transformation that fetches remote content through a web client created for the
 * given data source and uses embedded web resources.
 */
using System.Text;
using Allabex.Core.Data;
using Allabex.SMEV.DomainModels.Web;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.DomainModels.Tools;

public class XslTransformerHelper
{
    private readonly KSWebClientFactory m_webClientFactory;

    public XslTransformerHelper(KSWebClientFactory webClientFactory)
    {
        m_webClientFactory = webClientFactory;
    }

    public void ApplyXslt(DataSource dataSource, ApplyXsltArgs args)
    {
        using var webClient = GetKSWebClient(dataSource);

        // The client is disposed when ApplyXslt returns, so the callback may download only while
        // xsLt.ApplyXslt is running.
        var webClientLocal = webClient;
        var xsLt = new XslTransformer(uri => GetContentAsync(webClientLocal, uri), SMEV.XML.Data.Resources.WEB.EmbeddedWebResource.Resources);
        xsLt.ApplyXslt(args);
    }

    private static async Task<string> GetContentAsync(KSWebClient webClient, string uri)
    {
        var data = await webClient.DownloadDataAsync(uri).ConfigureAwait(false);

        // A missing encoding or Windows-1252 (code page 1252) is treated as a default, and the
        // bytes are read as UTF-8; any other encoding the client reports is used as is.
        if (webClient.Encoding == null || webClient.Encoding.WindowsCodePage == 1252)
        {
            // Находим кодировку, но зачастую так и не можем её найти :((
            return Encoding.UTF8.GetString(data);
        }

        return webClient.Encoding.GetString(data);
    }

    private KSWebClient GetKSWebClient(DataSource dataSource)
    {
        var webClient = m_webClientFactory(dataSource);
        return webClient;
    }
}
