using System.Data;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.Adapters.Smev;
using Allabex.SMEV.DomainObjects.Images;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

/// <summary>
/// Base of the SMEV 3 adapters: one adapter per kind of request or response. For each link it
/// loads the object's data (the edit outcome of the object code), lets the adapter build the
/// message content, checks it against the XSD and stores the message through the transport,
/// queued for sending. Errors of one link go to that link's protocol and do not stop the others.
/// </summary>
public abstract class Smev3Adapter : ISmev3Adapter
{
    protected Smev3Adapter(Smev3AdapterDeps deps)
    {
        Deps = deps;
    }

    protected Smev3AdapterDeps Deps { get; }

    #region Requests

    /// <summary>
    /// Whether the request is signed with the user's personal certificate as well (EGRN
    /// statements); the certificate is then found once per call and given to each link.
    /// </summary>
    protected virtual bool UsePersonalCertificate => false;

    public async Task<SendRequestResult> SendRequestAsync(SendRequestArgs args, CancellationToken cancellationToken)
    {
        var outDatas = new List<Smev3OutData>();
        var personalCertificate = UsePersonalCertificate ? await GetPersonalCertificateAsync(args.DataSource, cancellationToken).ConfigureAwait(false) : null;
        foreach (var link in args.Links ?? new List<string>())
        {
            var outData = new Smev3OutData { DataSource = args.DataSource, ObjCode = args.ObjCode, Link = link, PersonalCertificate = personalCertificate };
            outDatas.Add(outData);
            try
            {
                if (UsePersonalCertificate && personalCertificate == null)
                {
                    outData.Errors.Add("Не выбран личный сертификат для подписания запроса.");
                    continue;
                }

                await GetRequestDataAsync(outData, cancellationToken).ConfigureAwait(false);
                await MakeRequestMessagePrimaryContentAsync(outData, cancellationToken).ConfigureAwait(false);
                CheckRequest(outData);
                if (!outData.HasErrors)
                {
                    await SendRequestAsync(outData, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                outData.Errors.Add(exception.Message);
            }
        }

        return new SendRequestResult { OutDatas = outDatas };
    }

    /// <summary>
    /// Loads the data of the object (the edit outcome of its object code) for the link.
    /// </summary>
    protected virtual async Task GetRequestDataAsync(Smev3OutData outData, CancellationToken cancellationToken)
    {
        var getEditOutcome = Deps.GetEditOutcomeFactory(outData.DataSource, outData.ObjCode);
        outData.Data = await getEditOutcome.GetDataAsync(outData.Link, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds the request content from <see cref="GetRequestXmlAsync"/>, checked against its XSD.
    /// </summary>
    protected virtual async Task MakeRequestMessagePrimaryContentAsync(Smev3OutData outData, CancellationToken cancellationToken)
    {
        var xmlValidate = await GetRequestXmlAsync(outData, cancellationToken).ConfigureAwait(false);
        if (xmlValidate?.Xml == null)
        {
            outData.Errors.Add($"Адаптер СМЭВ 3 объекта {outData.ObjCode} не формирует запросы.");
            return;
        }

        XmlValidate(outData, xmlValidate.Xml, xmlValidate.Xsd);
    }

    /// <summary>
    /// The request XML and its XSD; null for adapters that make no requests.
    /// </summary>
    protected virtual Task<XmlValidate?> GetRequestXmlAsync(Smev3OutData outData, CancellationToken cancellationToken)
    {
        return Task.FromResult<XmlValidate?>(null);
    }

    protected virtual void CheckRequest(Smev3OutData outData)
    {
        if (!outData.HasErrors && string.IsNullOrEmpty(outData.MessagePrimaryContent))
        {
            outData.Errors.Add("Не сформировано содержимое запроса.");
        }
    }

    /// <summary>
    /// Stores the content in the outgoing request of the link, with the attachments, and queues
    /// it for sending. Info type, environment and the other header values come from the columns
    /// info_type_code, env_type, reference_message_id, transaction_code, node_id, eol,
    /// is_test_message and link_data_group of the object's first row, where present.
    /// </summary>
    protected virtual async Task SendRequestAsync(Smev3OutData outData, CancellationToken cancellationToken)
    {
        var row = outData.FirstRow;
        var request = new Smev3SaveOutputRequest
        {
            InfoType = GetRequestInfoType(outData),
            EnvType = (Smev3EnvType)(row.GetCellValue("env_type").To<int?>() ?? (int)Smev3EnvType.Test),
            ReferenceMessageId = row.GetCellValue("reference_message_id").To<Guid?>(),
            TransactionCode = row.GetCellValue("transaction_code").To<string>(),
            NodeId = row.GetCellValue("node_id").To<string>(),
            EOL = row.GetCellValue("eol").To<DateTime?>(),
            MessagePrimaryContent = outData.MessagePrimaryContent,
            IsTestMessage = row.GetCellValue("is_test_message").To<bool>(),
            LinkDataGroup = row.GetCellValue("link_data_group").To<int?>()
        };
        request.Attachments.AddRange(outData.Attachments);
        request.Link = outData.LinkInt;

        await Deps.TransportProxy.OutputRequestSaveAsync(outData.DataSource, request, true, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The info type of the request: the column info_type_code of the first row, else unknown.
    /// </summary>
    protected virtual Smev3InfoType GetRequestInfoType(Smev3OutData outData)
    {
        var code = outData.FirstRow.GetCellValue("info_type_code").To<string>();
        return string.IsNullOrWhiteSpace(code) ? Smev3InfoType.UnknownInfoType : code.To<Smev3InfoType>();
    }

    #endregion

    #region Responses

    public async Task<SendResponseResult> SendResponseAsync(SendResponseArgs args, CancellationToken cancellationToken)
    {
        var outDatas = new List<Smev3OutRespData>();
        foreach (var link in args.Links ?? new List<string>())
        {
            var outData = new Smev3OutRespData { DataSource = args.DataSource, ObjCode = args.ObjCode, Link = link };
            outDatas.Add(outData);
            try
            {
                await GetRequestDataAsync(outData, cancellationToken).ConfigureAwait(false);
                outData.LinkInRequst = outData.FirstRow.GetCellValue("link_in_request").To<int?>() ?? 0;
                await MakeResponseMessagePrimaryContentAsync(outData, cancellationToken).ConfigureAwait(false);
                CheckResponse(outData);
                if (!outData.HasErrors)
                {
                    await SendResponseAsync(outData, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                outData.Errors.Add(exception.Message);
            }
        }

        return new SendResponseResult { OutDatas = outDatas };
    }

    /// <summary>
    /// Builds the response content from <see cref="GetResponseXmlAsync"/>, checked against its XSD.
    /// </summary>
    protected virtual async Task MakeResponseMessagePrimaryContentAsync(Smev3OutRespData outData, CancellationToken cancellationToken)
    {
        var xmlValidate = await GetResponseXmlAsync(outData, cancellationToken).ConfigureAwait(false);
        if (xmlValidate?.Xml == null)
        {
            outData.Errors.Add($"Адаптер СМЭВ 3 объекта {outData.ObjCode} не формирует ответы.");
            return;
        }

        XmlValidate(outData, xmlValidate.Xml, xmlValidate.Xsd);
    }

    /// <summary>
    /// The response XML and its XSD; null for adapters that make no responses.
    /// </summary>
    protected virtual Task<XmlValidate> GetResponseXmlAsync(Smev3OutRespData outData, CancellationToken cancellationToken)
    {
        return Task.FromResult<XmlValidate>(null);
    }

    protected virtual void CheckResponse(Smev3OutRespData outData)
    {
        if (!outData.HasErrors && string.IsNullOrEmpty(outData.MessagePrimaryContent))
        {
            outData.Errors.Add("Не сформировано содержимое ответа.");
        }
    }

    /// <summary>
    /// Stores the content in the outgoing response of the link, with the attachments, and
    /// queues it for sending to the incoming request.
    /// </summary>
    protected virtual async Task SendResponseAsync(Smev3OutRespData outData, CancellationToken cancellationToken)
    {
        var response = new Smev3SaveOutputResponse(outData.LinkInt, outData.LinkInRequst, outData.MessagePrimaryContent);
        response.Attachments.AddRange(outData.Attachments);
        response.Link = outData.LinkInt;
        await Deps.TransportProxy.OutputResponseSaveAsync(outData.DataSource, response, true, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Stores a rejection of the incoming request in the outgoing response of the link and
    /// queues it for sending.
    /// </summary>
    protected async Task SendResponseRejectAsync(Smev3OutRespData outData, string rejectCode, string rejectDescription, CancellationToken cancellationToken)
    {
        await Deps.TransportProxy.OutputResponseSaveAsync(outData.DataSource, outData.LinkInt, outData.LinkInRequst, rejectCode, rejectDescription, true, cancellationToken)
            .ConfigureAwait(false);
    }

    #endregion

    #region Show response

    public async Task<ShowResponseResult> ShowResponseAsync(ShowResponseArgs args, CancellationToken cancellationToken)
    {
        var infos = new List<Smev3RequestInfo>();
        var model = Deps.Smev3AdapterModelProvider.ResolveModel(args.DataSource);
        var links = args.Links ?? new List<string>();
        if (links.Count == 0 && args.LinkInResponse != null)
        {
            infos.Add(await GetRequestInfoAsync(model, args, null, args.LinkInResponse, cancellationToken).ConfigureAwait(false));
        }

        foreach (var link in links)
        {
            infos.Add(await GetRequestInfoAsync(model, args, link.To<int>(), null, cancellationToken).ConfigureAwait(false));
        }

        return new ShowResponseResult { Infos = infos };
    }

    private async Task<Smev3RequestInfo> GetRequestInfoAsync(Models.Smev3AdapterModel model, ShowResponseArgs args, int? linkOutReq, int? linkInResp,
        CancellationToken cancellationToken)
    {
        var data = await model.GetRequestInfoAsync(linkOutReq, linkInResp, cancellationToken).ConfigureAwait(false);
        var requestRow = data?.Tables.Count > 0 && data.Tables[0].Rows.Count > 0 ? data.Tables[0].Rows[0] : null;
        var info = new Smev3RequestInfo
        {
            LinkOutRequest = requestRow.GetCellValue("link").To<int?>() ?? linkOutReq,
            LinkInResponse = linkInResp,
            Data = data,
            MessagePrimaryContent = requestRow.GetCellValue("message_primary_content").To<string>(),
            Responses = data?.Tables.Count > 1 ? data.Tables[1].Rows.Cast<DataRow>().Select(GetResponseInfo).ToList() : new List<Smev3ResponseInfo>()
        };

        await ProcessingResponseAsync(args.DataSource, info, cancellationToken).ConfigureAwait(false);
        return info;
    }

    private static Smev3ResponseInfo GetResponseInfo(DataRow row)
    {
        var infoTypeCode = row.GetCellValue("info_type").To<string>();
        return new Smev3ResponseInfo
        {
            Row = row,
            LinkInResponse = row.GetCellValue("link").To<int>(),
            IsNormalResponse = row.GetCellValue("response_type").To<int?>() == (int)WS.Smev3.Wrapper.Smev3ResponseType.Response,
            MessagePrimaryContent = row.GetCellValue("message_primary_content").To<string>(),
            InfoType = string.IsNullOrWhiteSpace(infoTypeCode) ? null : infoTypeCode.To<Smev3InfoType>()
        };
    }

    /// <summary>
    /// What the adapter does with the loaded request and its responses before they are shown;
    /// nothing by default.
    /// </summary>
    protected virtual Task ProcessingResponseAsync(DataSource dataSource, Smev3RequestInfo requestInfo, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Saves the content of each normal response in a folder of its own as the file of the given
    /// name and writes its HTML beside it, with the stylesheet the content names; the folder is
    /// shown as the response.
    /// </summary>
    protected void ApplyXslt(DataSource dataSource, Smev3RequestInfo requestInfo, string fileName)
    {
        foreach (var response in requestInfo.GetNormalResponses() ?? new List<Smev3ResponseInfo>())
        {
            if (string.IsNullOrEmpty(response.MessagePrimaryContent)) continue;

            var path = GetWorkPath(Guid.NewGuid());
            response.MessagePrimaryContentFile = Path.Combine(path, fileName);
            File.WriteAllText(response.MessagePrimaryContentFile, response.MessagePrimaryContent);
            ApplyXslt(dataSource, response.MessagePrimaryContentFile, null);
            requestInfo.ShowResponse.ResponseType = Smev3ShowResponseType.ResponsePath;
            requestInfo.ShowResponse.ResponsePath = path;
        }
    }

    /// <summary>
    /// Writes the HTML of the XML file beside it, with the stylesheet given or, when null, the one
    /// the file names.
    /// </summary>
    protected void ApplyXslt(DataSource dataSource, string xmlFile, string? xsl)
    {
        Deps.XslTransformerHelperFactory().ApplyXslt(dataSource, new ApplyXsltArgs { XmlFile = xmlFile, Xsl = xsl });
    }

    #endregion

    /// <summary>
    /// Finds the personal certificate set in the settings of the data source and tells whether it
    /// is there and valid now.
    /// </summary>
    public async Task<HtmlResult> PersonalCertificateTestAsync(DataSource dataSource, CancellationToken cancellationToken)
    {
        var settings = Deps.SmevSettingsModelProvider.ResolveModel(dataSource);
        var serialNumber = await settings.GetPersCertSNAsync(cancellationToken).ConfigureAwait(false);
        var certificate = await Deps.GetCertificateAsync(serialNumber, StoreLocation.CurrentUser).ConfigureAwait(false);
        if (certificate == null)
        {
            return new HtmlResult($"Личный сертификат с серийным номером \"{serialNumber}\" не найден.") { Result = 1 };
        }

        var now = DateTime.Now;
        if (now < certificate.NotBefore || now > certificate.NotAfter)
        {
            return new HtmlResult($"Личный сертификат \"{certificate.Subject}\" недействителен: срок действия {certificate.NotBefore} - {certificate.NotAfter}.") { Result = 1 };
        }

        return new HtmlResult($"Личный сертификат \"{certificate.Subject}\" найден, действителен до {certificate.NotAfter}.");
    }

    /// <summary>
    /// The personal certificate by the way the settings of the data source choose it: asked of
    /// the user each time, or the one whose serial number is stored (asked and stored when it
    /// is not found and the choice is to be remembered).
    /// </summary>
    private async Task<X509Certificate2> GetPersonalCertificateAsync(DataSource dataSource, CancellationToken cancellationToken)
    {
        var settings = Deps.SmevSettingsModelProvider.ResolveModel(dataSource);
        var selType = await settings.GetPersCertSelTypeAsync(cancellationToken).ConfigureAwait(false);
        if (selType == PersCertSelType.AlwaysAsk)
            return Deps.SelectCertificateUI();

        var serialNumber = await settings.GetPersCertSNAsync(cancellationToken).ConfigureAwait(false);
        var certificate = string.IsNullOrWhiteSpace(serialNumber)
            ? null
            : await Deps.GetCertificateAsync(serialNumber, StoreLocation.CurrentUser).ConfigureAwait(false);
        if (certificate == null && selType == PersCertSelType.RememberSelected)
        {
            certificate = Deps.SelectCertificateUI();
            if (certificate != null)
                await settings.SetPersCertSNAsync(certificate.SerialNumber, cancellationToken).ConfigureAwait(false);
        }

        return certificate;
    }

    /// <summary>
    /// Serialises the XML and checks it against the XSDs.
    /// </summary>
    protected XmlVerifyResult VerifyXml(IXml xml, Encoding encoding, string[] xsds)
    {
        return Deps.XmlVerifyFactory().Verify(xml, encoding, xsds.Where(xsd => xsd != null).ToArray());
    }

    /// <summary>
    /// Adds an error to the protocol for each file that does not exist and, when checkEmpty is
    /// set, for each file that is empty.
    /// </summary>
    protected static void CheckFilesExists(Protocol protocol, List<string> files, bool checkEmpty)
    {
        foreach (var file in files)
        {
            if (!File.Exists(file))
                protocol.Errors.Add($"Файл \"{file}\" не найден.");
            else if (checkEmpty && new FileInfo(file).Length == 0)
                protocol.Errors.Add($"Файл \"{file}\" пуст.");
        }
    }

    /// <summary>
    /// Adds an error to the protocol for each image whose file was not downloaded.
    /// </summary>
    protected static void CheckImagesFiles(Protocol protocol, List<ImageData> images)
    {
        foreach (var image in images)
        {
            if (string.IsNullOrEmpty(image.LocalFile) || !File.Exists(image.LocalFile))
                protocol.Errors.Add($"Файл образа \"{image.FileName}\" не загружен.");
        }
    }

    /// <summary>
    /// Unpacks the zip archive into a new working folder and returns the folder.
    /// </summary>
    protected static string UnPackZip(string zipFile)
    {
        var path = GetWorkPath(Guid.NewGuid());
        ZipFile.ExtractToDirectory(zipFile, path);
        return path;
    }

    /// <summary>
    /// Checks the XML against the XSDs: on success the XML text becomes the message content, else
    /// the errors go to the protocol.
    /// </summary>
    protected void XmlValidate(Smev3OutData outData, IXml xml, params string[] xsds)
    {
        var result = Deps.XmlVerifyFactory().Verify(xml, EncodingExtension.UTF8, xsds.Where(xsd => xsd != null).ToArray());
        if (result.HasErrors)
        {
            outData.Errors.AddRange(result.Errors!);
            return;
        }

        outData.MessagePrimaryContent = result.XmlString;
    }

    /// <summary>
    /// A new empty working folder of the work.
    /// </summary>
    protected static string GetWorkPath(Guid workId)
    {
        var path = Path.Combine(Path.GetTempPath(), "smev3", workId.ToString());
        PathHelper.DeleteDirectory(path);
        PathHelper.CreateDirectory(path);
        return path;
    }

    /// <summary>
    /// Adds the file as an attachment of the message; its content is read now.
    /// </summary>
    protected static void AddAttachment(Smev3OutData outData, string filePath)
    {
        outData.Attachments.Add(new Smev3SaveAttachment
        {
            LinkUp = outData.LinkInt,
            Uuid = Guid.NewGuid(),
            FileName = Path.GetFileName(filePath),
            FileData = File.ReadAllBytes(filePath)
        });
    }

    /// <summary>
    /// The SNILS in the form the SMEV schemas take, "XXX-XXX-XXX YY"; a value without 11 digits
    /// is returned as it is.
    /// </summary>
    protected static string FormatSnils(string snils)
    {
        var digits = new string((snils ?? string.Empty).Where(char.IsDigit).ToArray());
        if (digits.Length != 11)
            return snils;

        return $"{digits[..3]}-{digits[3..6]}-{digits[6..9]} {digits[9..]}";
    }
}
