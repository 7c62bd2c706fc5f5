using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// A stored message (a response, or a request to the provider) processed through the format
/// dispatch: its root element picks the content format (Kxf* handler), which records the
/// information type of the message and saves its content.
/// </summary>
public sealed class FormatHandlerTests : IDisposable
{
    private readonly SmevDb m_db = new();
    private readonly ServiceRun m_run = new();

    public FormatHandlerTests()
    {
        m_run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", m_db) }, Array.Empty<object>());
    }

    public void Dispose()
    {
        m_run.Dispose();
        m_db.Dispose();
    }

    [Theory]
    [InlineData("<NDFL3Response xmlns=\"urn://x-artefacts-fns-ndfl3/root/210-10/4.0.5\"/>", "FNS_NDFL")]
    [InlineData("<PensionsOnDateResponse xmlns=\"http://kvs.pfr.com/pensions-on-date/1.0.1\"/>", "RESP_ON_DATE")]
    // In a SOAP 1.1 or final SOAP 1.2 envelope the response is handled by the format of its body.
    [InlineData("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><NDFL3Response xmlns=\"urn://x-artefacts-fns-ndfl3/root/210-10/4.0.5\"/></s:Body></s:Envelope>", "FNS_NDFL")]
    [InlineData("<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\"><s:Body><NDFL3Response xmlns=\"urn://x-artefacts-fns-ndfl3/root/210-10/4.0.5\"/></s:Body></s:Envelope>", "FNS_NDFL")]
    [InlineData("<livingPlaceRegistrationResponse xmlns=\"urn://mvd/gismu/export-living-place-registration/1.2.0\"><document><russianPassport xmlns=\"urn://mvd/gismu/registration-commons/1.2.0\"><series xmlns=\"urn://mvd/gismu/basic-types/1.2.0\">4500</series></russianPassport></document><regAddressItem fullAddress=\"Moscow\"/></livingPlaceRegistrationResponse>", "ИДЕНТИФ_ГУ")]
    public async Task InputMessageProcessing_ResponseOfAKnownRoot_GetsTheInfoTypeOfItsFormat(string content, string infoType)
    {
        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_INN_Singular, EnvType = Smev3EnvType.Test, MessagePrimaryContent = TestMessages.Request };
        await m_db.Transport.OutputRequestSaveAsync(request, false);
        var messageId = Guid.NewGuid();
        await m_db.Transport.SetMessageIdAsync(request.Link, messageId);
        var save = new Smev3SaveInputResponse
        {
            EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Response, MessageId = Guid.NewGuid(), OriginalMessageId = messageId, MessagePrimaryContent = content
        };
        await m_db.Transport.InputResponseSaveAsync(save);

        Assert.Equal(0, await m_run.RunAsync("input-message-processing", "-l", save.Link.ToString(), "-c", "SmevConnectionString"));

        var row = m_db.Query("select info_type, last_state from dbo.smev_3_in_response where link = @link", ("link", save.Link)).Single();
        Assert.Equal(new object?[] { infoType, (int)Smev3State.NotSend }, row);
    }

    [Theory]
    [InlineData("<FATALINFResponse xmlns=\"urn://x-artefacts-zags-fatalinf/root/112-52/4.0.1\" ИдЗапрос=\"Q1\" ДатаСвед=\"2024-01-02\" КолДок=\"1\" ТипАГСЗапрос=\"07\"><СведОтветАГС ИдДок=\"D1\" РезОбраб=\"2\"/></FATALINFResponse>",
        "FatalInfResponse_v4_0_1", "select r.req_id || '/' || r.ags_type || '/' || d.doc_id || '/' || d.result_code from dbo.zags_inf_response r join dbo.zags_inf_response_data d using (link_in_resp)", "Q1/7/D1/2")]
    [InlineData("<FNSVipULResponse xmlns=\"urn://x-artefacts-fns-vipul-tosmv-ru/311-14/4.0.6\" ИдДок=\"D2\"><КодОбр>53</КодОбр></FNSVipULResponse>",
        "FnsEgrul240731RequestResponse", "select doc_id || '/' || result_code from dbo.fns_egrip_egrul_resp", "D2/53")]
    [InlineData("<IDERNResponse xmlns=\"urn://x-artefacts-fns-idern/root/1.0.0\" ИдОтвет=\"A1\" ДатаОтвет=\"2024-01-02\"><РезЗапрос ИдСвед=\"Q3\"><РезОбраб ИдДок=\"D3\"><СведФЛ ИдЕРН=\"E3\"/></РезОбраб><РезОбраб ИдДок=\"D4\"/></РезЗапрос></IDERNResponse>",
        "FNS_IDERN", "select r.req_id || '/' || string_agg(d.doc_id || '=' || d.ern_id, ',') from dbo.fns_idern_response r join dbo.fns_idern_data d using (link_in_resp) group by r.req_id", "Q3/D3=E3")]
    [InlineData("<PassportFullByPersonDocResponse xmlns=\"urn://mvd/gismu/esfl/passport-full-by-person-doc-root/1.0.0\"><Rejection><Code xmlns=\"urn://mvd/gismu/esfl/commons/1.0.0\">NO_DATA</Code><Description xmlns=\"urn://mvd/gismu/esfl/commons/1.0.0\">none</Description></Rejection></PassportFullByPersonDocResponse>",
        "ИДЕНТИФ", "select is_rejection || '/' || rejection_code || '/' || rejection_desc from dbo.mvd_passport_full_resp", "true/NO_DATA/none")]
    [InlineData(EgrnResponse, "Rr2Zpv122", "select request_number || '/' || response_state_code || '/' || (xpath('/StateParameters/Parameter[@key=\"k\"]/text()', response_state_params::xml))[1] from dbo.rr_egrn_statement_resp", "N-5/3/v")]
    public async Task InputMessageProcessing_ResponseContent_IsSavedByItsFormat(string content, string infoType, string savedSql, string saved)
    {
        var link = await SaveResponseAsync(content);

        Assert.Equal(0, await m_run.RunAsync("input-message-processing", "-l", link.ToString(), "-c", "SmevConnectionString"));

        Assert.Equal(infoType, m_db.Scalar("select info_type from dbo.smev_3_in_response where link = @link", ("link", link)));
        Assert.Equal(saved, m_db.Scalar(savedSql));
    }

    [Theory]
    [InlineData("<StoveHeatingRequest xmlns=\"urn://x-artefacts-allabex-ru/stove-heating/1.0.1\" RequestID=\"R1\" OKTMO=\"45000000\" ISC=\"I1\"/>",
        "select req_id || '/' || oktmo || '/' || isc from dbo.stove_heating3_request", "R1/45000000/I1")]
    [InlineData("<RequestData xmlns=\"urn://x-artefacts-mstr-regional-SocialCommercialContracts/root/1.0.2\" xmlns:c=\"urn://x-artefacts-mstr-regional-SocialCommercialContracts/commons/1.0.2\"><c:RegionCode>46000000</c:RegionCode><c:ContractNumber>N1</c:ContractNumber><c:ContractDate>2020-01-02</c:ContractDate></RequestData>",
        "select region_code || '/' || contract_number || '/' || to_char(contract_date, 'YYYY-MM-DD') from dbo.social_contract_request", "46000000/N1/2020-01-02")]
    [InlineData("<FormDataRequest xmlns=\"urn://x-artefacts-allabex-ru/issuance-documents/2.0.1\" xmlns:t=\"urn://x-artefacts-allabex-ru/issuance-documents/types/2.0.1\" env=\"DEV\" ISC=\"I2\" OKTMO=\"46000000\"><IssuanceDocumentsRequest><OrderId>77</OrderId><StatementDate>2024-03-04</StatementDate><ServiceCode>S1</ServiceCode><TargetCode>T1</TargetCode><DeclarantFL><t:FIO FM=\"Ivanov\" IM=\"Ivan\"/></DeclarantFL><RequestDocument><t:DocumentType Code=\"C1\"/></RequestDocument></IssuanceDocumentsRequest></FormDataRequest>",
        "select env || '/' || elk_order_num || '/' || decl_type || '/' || decl_fm || '/' || req_doc_type_code from dbo.pgu_ids_request", "DEV/77/1/Ivanov/C1")]
    public async Task InputMessageProcessing_ProviderRequest_IsSavedByItsFormat(string content, string savedSql, string saved)
    {
        var save = new Smev3SaveInputRequest { EnvType = Smev3EnvType.Test, MessageId = Guid.NewGuid(), ReplyTo = "to", MessagePrimaryContent = content };
        await m_db.Transport.InputRequestSaveAsync(save);

        Assert.Equal(0, await m_run.RunAsync("input-message-processing", "-l", save.Link.ToString(), "-c", "SmevConnectionString"));

        Assert.Equal(saved, m_db.Scalar(savedSql));
    }

    private const string EgrnResponse = "<Response xmlns=\"urn://x-artefacts-rosreestr-gov-ru/virtual-services/egrn-statement/1.2.2\"><requestNumber>N-5</requestNumber><State><code>3</code></State><StateParameter><Key>k</Key><Value>v</Value></StateParameter></Response>";

    // A made-up building extract, zipped as the response attachment, with one right and its holder.
    private const string EgrnExtract = "<extract_about_property_build><details_statement><group_top_requisites><registration_number>R-1</registration_number></group_top_requisites></details_statement>" +
        "<build_record><record_info><registration_date>2020-01-02T00:00:00</registration_date></record_info><object><common_data><cad_number>77:01:0001001:10</cad_number></common_data></object>" +
        "<params><area>120.5</area><floors>3</floors><purpose><code>204001000000</code><value>Living</value></purpose></params></build_record>" +
        "<right_records><right_record><right_data><right_number>N-1</right_number><shares><share><numerator>1</numerator><denominator>4</denominator></share></shares></right_data>" +
        "<right_holders><right_holder><individual><surname>Ivanov</surname><name>Ivan</name></individual></right_holder></right_holders></right_record></right_records><status>actual</status></extract_about_property_build>";

    // The second extract has no cadastral number: its loading fails and is skipped, the first is saved.
    [Fact]
    public async Task InputMessageProcessing_EgrnResponse_SavesEachExtractOfItsAttachmentThatLoads()
    {
        var link = await SaveResponseAsync(EgrnResponse, Zip(("extract.xml", EgrnExtract), ("broken.xml", "<extract_base_params_build><status>x</status></extract_base_params_build>")));

        Assert.Equal(0, await m_run.RunAsync("input-message-processing", "-l", link.ToString(), "-c", "SmevConnectionString"));

        Assert.Equal("R-1", m_db.Scalar("select registration_number from dbo.rr_egrn_statement_resp"));
        Assert.Equal(new object?[] { 1, "77:01:0001001", "10" }, m_db.Query("select extract_type, cad_num_kv, cad_num_end from dbo.egrn_object").Single());
        Assert.Equal("area_value=120.5,build_purpose_type=Living,floors=3,reg_date=2020-01-02,status=actual",
            m_db.Scalar("select string_agg(param_code || '=' || coalesce(val_varchar, val_dict_name, to_char(val_datetime, 'YYYY-MM-DD'), trim_scale(val_decimal)::text), ',' order by param_code) from dbo.egrn_object_app where param_code <> 'cad_num' and param_code <> 'area_unit'"));
        Assert.Equal("N-1/4/1/4/Ivanov Ivan", m_db.Scalar("select r.reg_num || '/' || r.share_type || '/' || r.share_value || '/' || h.name from dbo.egrn_object_right r join dbo.egrn_object_right_holder h on h.row_id_right = r.row_id"));
    }

    // A land extract goes to the land loader: its object, category, permitted use and area.
    [Fact]
    public async Task InputMessageProcessing_EgrnLandExtract_SavesTheLandParameters()
    {
        var link = await SaveResponseAsync(EgrnResponse, Zip(("land.xml",
            "<extract_base_params_land><details_statement><group_top_requisites><registration_number>R-2</registration_number></group_top_requisites></details_statement>" +
            "<land_record><record_info><registration_date>2021-03-04T00:00:00</registration_date></record_info><object><common_data><cad_number>50:01:0002002:7</cad_number></common_data><subtype><code>01</code><value>Land</value></subtype></object>" +
            "<params><category><type><code>003001000000</code><value>Farm</value></type></category><permitted_use><permitted_use_established><by_document>garden</by_document></permitted_use_established></permitted_use>" +
            "<area><value>600</value><inaccuracy>8.5</inaccuracy></area></params></land_record><status>actual</status></extract_base_params_land>")));

        Assert.Equal(0, await m_run.RunAsync("input-message-processing", "-l", link.ToString(), "-c", "SmevConnectionString"));

        Assert.Equal("50:01:0002002", m_db.Scalar("select cad_num_kv from dbo.egrn_object"));
        Assert.Equal("area_inaccuracy=8.5,area_value=600,land_categ=Farm,land_use_by_doc=garden,obj_subtype=Land,reg_date=2021-03-04,status=actual",
            m_db.Scalar("select string_agg(param_code || '=' || coalesce(val_varchar, val_dict_name, to_char(val_datetime, 'YYYY-MM-DD'), trim_scale(val_decimal)::text), ',' order by param_code) from dbo.egrn_object_app where param_code not in ('cad_num', 'area_unit')"));
    }

    private static Smev3SaveAttachment Zip(params (string Name, string Xml)[] files)
    {
        using var zip = new MemoryStream();
        using (var archive = new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create, true))
            foreach (var (name, xml) in files)
            {
                using var entry = new StreamWriter(archive.CreateEntry(name).Open());
                entry.Write(xml);
            }
        return new Smev3SaveAttachment { Uuid = Guid.NewGuid(), FileName = "extract.zip", FileData = zip.ToArray() };
    }

    private async Task<int> SaveResponseAsync(string content, params Smev3SaveAttachment[] attachments)
    {
        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_INN_Singular, EnvType = Smev3EnvType.Test, MessagePrimaryContent = TestMessages.Request };
        await m_db.Transport.OutputRequestSaveAsync(request, false);
        var messageId = Guid.NewGuid();
        await m_db.Transport.SetMessageIdAsync(request.Link, messageId);
        var save = new Smev3SaveInputResponse
        {
            EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Response, MessageId = Guid.NewGuid(), OriginalMessageId = messageId, MessagePrimaryContent = content, Attachments = attachments.ToList()
        };
        await m_db.Transport.InputResponseSaveAsync(save);
        return save.Link;
    }
}
