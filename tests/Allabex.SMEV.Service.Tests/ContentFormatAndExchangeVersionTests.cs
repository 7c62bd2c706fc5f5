using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// Further content formats, each through the service's one-shot
/// input message processing: the response gets the info type of its format and the formats that
/// keep content save it.
/// </summary>
public sealed class ContentFormatTests : IDisposable
{
    private readonly SmevDb m_db = new();
    private readonly ServiceRun m_run = new();

    public ContentFormatTests() =>
        m_run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", m_db) }, Array.Empty<object>());

    public void Dispose()
    {
        m_run.Dispose();
        m_db.Dispose();
    }

    // Formats that only type the response.
    [Theory]
    [InlineData("<FNSINNSingularResponse xmlns=\"urn://x-artefacts-fns-inn-singular/root/270-18/4.0.1\"/>", "FNS_INN_Singular")]
    [InlineData("<FNSINNGroupResponse xmlns=\"urn://x-artefacts-fns-inn-group/root/270-24/4.0.1\"/>", "FNS_INN_Group")]
    [InlineData("<ZadorgResponse xmlns=\"urn://x-artefacts-fns-zadorg/root/548-04/4.0.4\"/>", "FNS_Zadorg")]
    [InlineData("<BapForPeriodResponse xmlns=\"http://kvs.pfr.com/bap-for-period/1.0.1\"/>", "PfrBapForPeriod")]
    [InlineData("<BenefitsCareForPeriodResponse xmlns=\"http://kvs.pfr.com/benefits-care-for-period/1.0.1\"/>", "PfrBenefitsCareForPeriod")]
    [InlineData("<BenefitsForPeriodResponse xmlns=\"http://kvs.pfr.com/benefits-for-period/1.0.1\"/>", "PfrBenefitsForPeriod")]
    [InlineData("<BenefitsOnDateResponse xmlns=\"http://kvs.pfr.com/benefits-on-date/1.0.1\"/>", "PfrBenefitsOnDate")]
    [InlineData("<PensionsForPeriodResponse xmlns=\"http://kvs.pfr.com/pensions-for-period/1.0.1\"/>", "RESP_FOR_PERIOD")]
    public async Task Response_IsTypedByItsFormat(string content, string infoType)
    {
        var link = await SaveResponseAsync(content);
        Assert.Equal(0, await ProcessAsync(link));
        Assert.Equal(infoType, m_db.Scalar("select info_type from dbo.smev_3_in_response where link = @link", ("link", link)));
    }

    // Formats that save the response.
    [Theory]
    [InlineData("BRAKRASTINF", "urn://x-artefacts-zags-brakrastinf/root/112-55/4.0.0", "03", "BrakRastInfResponse_v4_0_0")]
    [InlineData("BRAKZAKINF", "urn://x-artefacts-zags-brakzakinf/root/112-54/4.0.0", "02", "BrakZakInfResponse_v4_0_0")]
    [InlineData("NALZAPAKT", "urn://x-artefacts-zags-nalzapakt/root/112-32/4.0.0", "01", "NalZapAktResponse_v4_0_0")]
    [InlineData("PARENTINF", "urn://x-artefacts-zags-parentinf/root/112-56/4.0.0", "05", "ParentInfResponse_v4_0_0")]
    [InlineData("PERNAMEINF", "urn://x-artefacts-zags-pernameinf/root/112-53/4.0.0", "06", "PerNameInfResponse_v4_0_0")]
    [InlineData("ROGDINF", "urn://x-artefacts-zags-rogdinf/root/112-51/4.0.1", "01", "RogdInfResponse_v4_0_1")]
    public async Task ZagsResponse_IsSavedWithItsDocuments(string root, string ns, string agsType, string infoType)
    {
        var link = await SaveResponseAsync($"<{root}Response xmlns=\"{ns}\" ИдЗапрос=\"Q\" ДатаСвед=\"2024-01-02\" КолДок=\"1\" ТипАГСЗапрос=\"{agsType}\"><СведОтветАГС ИдДок=\"D\" РезОбраб=\"1\"/></{root}Response>");
        Assert.Equal(0, await ProcessAsync(link));
        Assert.Equal(infoType, m_db.Scalar("select info_type from dbo.smev_3_in_response where link = @link", ("link", link)));
        Assert.Equal($"Q/{int.Parse(agsType)}/D/1", m_db.Scalar("select r.req_id || '/' || r.ags_type || '/' || d.doc_id || '/' || d.result_code from dbo.zags_inf_response r join dbo.zags_inf_response_data d using (link_in_resp)"));
    }

    [Theory]
    [InlineData("<OGRSVEGRULResponse xmlns=\"urn://x-artefacts-fns-ogrsvegrul/root/312-81/4.0.0\" ИдЗапрос=\"Q1\"/>",
        "FNS_EGRUL_OGRSVEGRUL", "select doc_id || '/' || coalesce(result_code, '-') from dbo.fns_egrip_egrul_resp", "Q1/-")]
    [InlineData("<ZPVIPEGRResponse xmlns=\"urn://x-artefacts-fns-zpvipegr/root/750-08/4.0.1\" ИдЗапрос=\"Q2\" ВидДок=\"2\"/>",
        "FNS_ZPVIPEGR", "select doc_id || '/' || doc_type from dbo.fns_zpvipegr_resp", "Q2/2")]
    [InlineData("<stayingPlaceRegistrationResponse xmlns=\"urn://mvd/gismu/export-staying-place-registration/1.2.0\"><document><russianPassport xmlns=\"urn://mvd/gismu/registration-commons/1.2.0\"><series xmlns=\"urn://mvd/gismu/basic-types/1.2.0\">4501</series></russianPassport></document><regAddressItem fullAddress=\"Tver\"/></stayingPlaceRegistrationResponse>",
        "MVD_USER_PCG_WORKER", "select h.doc_ser || '/' || a.full_address from dbo.mvd_place_reg_head h join dbo.mvd_place_reg_adr a on a.link_up = h.link_in_resp", "4501/Tver")]
    [InlineData("<Response xmlns=\"urn://x-artefacts-rosreestr-gov-ru/virtual-services/egrn-statement/1.1.2\"><requestNumber>N-6</requestNumber></Response>",
        "Rr2Zpv111", "select request_number from dbo.rr_egrn_statement_resp", "N-6")]
    public async Task Response_IsSavedByItsFormat(string content, string infoType, string savedSql, string saved)
    {
        var link = await SaveResponseAsync(content);
        Assert.Equal(0, await ProcessAsync(link));
        Assert.Equal(infoType, m_db.Scalar("select info_type from dbo.smev_3_in_response where link = @link", ("link", link)));
        Assert.Equal(saved, m_db.Scalar(savedSql));
    }

    [Theory]
    [InlineData("<RequestData xmlns=\"urn://x-artefacts-mstr-regional-SocialCommercialContracts/root/1.0.0\" xmlns:c=\"urn://x-artefacts-mstr-regional-SocialCommercialContracts/commons/1.0.0\"><c:RegionCode>46000000</c:RegionCode><c:ContractNumber>N2</c:ContractNumber><c:ContractDate>2021-01-02</c:ContractDate><c:PremisesDecision><c:DecisionNumber>P1</c:DecisionNumber><c:DecisionDate>2021-01-01</c:DecisionDate></c:PremisesDecision></RequestData>",
        "select contract_number || '/' || premises_decision_number from dbo.social_contract_request", "N2/P1")]
    [InlineData("<request xmlns=\"urn://rostelekom.ru/ExtractPropertyRegister/1.0.2\" oktmo=\"45000000\"><Service><currentDate>01.02.2024</currentDate><userType>PERSON_RF</userType><orderId>77</orderId><okato>45000</okato></Service><DelegateInfo>0</DelegateInfo><AdditionalInformation><Information>i1</Information></AdditionalInformation><Documents><AdditionalDocument><CodeDocument>C1</CodeDocument><Name>n</Name><URL>u</URL><type>application/pdf</type></AdditionalDocument></Documents></request>",
        "select r.oktmo || '/' || r.order_id || '/' || to_char(r.request_date, 'YYYY-MM-DD') || '/' || i.info || '/' || d.type || d.doc_code from dbo.extract_property_register_request r join dbo.extract_property_register_add_info i using (link_in_req) join dbo.extract_property_register_doc d using (link_in_req)", "45000000/77/2024-02-01/i1/5C1")]
    // The Service section is optional: a request without it is saved as well.
    [InlineData("<request xmlns=\"urn://rostelekom.ru/ExtractPropertyRegister/1.0.2\" oktmo=\"45000001\"><DelegateInfo>0</DelegateInfo></request>",
        "select oktmo from dbo.extract_property_register_request", "45000001")]
    public async Task ProviderRequest_IsSavedByItsFormat(string content, string savedSql, string saved)
    {
        Assert.Equal(0, await ProcessAsync(await SaveRequestAsync(content)));
        Assert.Equal(saved, m_db.Scalar(savedSql));
    }

    // Each kind of EGRN extract zipped with a statement response is loaded as an object of its kind.
    [Theory]
    [InlineData("extract_about_property_car_parking_space", "car_parking_space_record", 2)]
    [InlineData("extract_about_property_construction", "construction_record", 3)]
    [InlineData("extract_about_property_land", "land_record", 4)]
    [InlineData("extract_about_property_property_complex", "property_complex_record", 5)]
    [InlineData("extract_about_property_room", "room_record", 6)]
    [InlineData("extract_about_property_under_construction", "object_under_construction_record", 7)]
    [InlineData("extract_about_property_unified_real_estate_complex", "unified_real_estate_complex_record", 8)]
    [InlineData("extract_base_params_build", "build_record", 9)]
    [InlineData("extract_base_params_car_parking_space", "car_parking_space_record", 10)]
    [InlineData("extract_base_params_construction", "construction_record", 11)]
    [InlineData("extract_base_params_property_complex_record", "property_complex_record", 13)]
    [InlineData("extract_base_params_room", "room_record", 14)]
    [InlineData("extract_base_params_under_construction", "object_under_construction_record", 15)]
    [InlineData("extract_base_params_unified_real_estate_complex", "unified_real_estate_complex_record", 16)]
    [InlineData("extract_cadastral_value_property", "base_data><land_record", 17)]
    public async Task EgrnExtract_IsLoadedAsObjectOfItsKind(string root, string record, int extractType)
    {
        var close = string.Join("", record.Split("><").Reverse().Select(e => $"</{e}>"));
        var extract = $"<{root}><{record}><record_info><registration_date>2020-01-02T00:00:00</registration_date></record_info><object><common_data><cad_number>77:01:0001001:{extractType}</cad_number></common_data></object>{close}</{root}>";
        var link = await SaveResponseAsync("<Response xmlns=\"urn://x-artefacts-rosreestr-gov-ru/virtual-services/egrn-statement/1.2.2\"><requestNumber>N-7</requestNumber></Response>", Zip(extract));
        Assert.Equal(0, await ProcessAsync(link));
        Assert.Equal(new object?[] { extractType, "77:01:0001001", extractType.ToString() }, m_db.Query("select extract_type, cad_num_kv, cad_num_end from dbo.egrn_object").Single());
    }

    // A cancel or a message of the portal about a stored order is kept and answered.
    [Theory]
    [InlineData("<cancelRequest><orderId>77</orderId><reason>r</reason></cancelRequest>", "cancel/r", "inprogress")]
    [InlineData("<textRequest><orderId>77</orderId><text>t</text></textRequest>", "message/t", "OK")]
    public async Task IssuanceDocumentsOrderEvent_IsKeptAndAnswered(string item, string kept, string result)
    {
        m_db.Scalar("insert into dbo.pgu_ids_request (link_in_req, elk_order_num) values (0, 77) returning 1");
        var link = await SaveRequestAsync($"<FormDataRequest xmlns=\"urn://x-artefacts-allabex-ru/issuance-documents/2.0.1\" env=\"DEV\" ISC=\"I\" OKTMO=\"46000000\">{item}</FormDataRequest>");
        Assert.Equal(0, await ProcessAsync(link));
        Assert.Equal(kept, m_db.Scalar("select kind || '/' || text from dbo.pgu_order_event where order_id = 77 and link_in_req = @link", ("link", link)));
        Assert.Contains($">{result}<", (string)m_db.Scalar("select message_primary_content from dbo.smev_3_out_response where link_in_request = @link", ("link", link))!);
    }

    // The retired version 1.0.0 is refused.
    [Fact]
    public async Task IssuanceDocuments100_RequestIsRejected()
    {
        var link = await SaveRequestAsync("<IssuanceDocumentsRequest xmlns=\"urn://x-artefacts-allabex-ru/issuance-documents/1.0.0\" OKTMO=\"46000000\"/>");
        Assert.Equal(0, await ProcessAsync(link));
        Assert.Equal(new object?[] { "Test", "UNKNOWN_REQUEST_DESCRIPTION" }, m_db.Query("select i.info_type, o.rejection_code from dbo.smev_3_in_request i join dbo.smev_3_out_response o on o.link_in_request = i.link where i.link = @link", ("link", link)).Single());
    }

    private async Task<int> SaveRequestAsync(string content)
    {
        var save = new Smev3SaveInputRequest { EnvType = Smev3EnvType.Test, MessageId = Guid.NewGuid(), ReplyTo = "to", MessagePrimaryContent = content };
        await m_db.Transport.InputRequestSaveAsync(save);
        return save.Link;
    }

    private Task<int> ProcessAsync(int link) => m_run.RunAsync("input-message-processing", "-l", link.ToString(), "-c", "SmevConnectionString");

    private static Smev3SaveAttachment Zip(string xml)
    {
        using var zip = new MemoryStream();
        using (var archive = new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create, true))
        using (var entry = new StreamWriter(archive.CreateEntry("extract.xml").Open()))
            entry.Write(xml);
        return new Smev3SaveAttachment { Uuid = Guid.NewGuid(), FileName = "extract.zip", FileData = zip.ToArray() };
    }

    private async Task<int> SaveResponseAsync(string content, params Smev3SaveAttachment[] attachments)
    {
        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_INN_Singular, EnvType = Smev3EnvType.Test, MessagePrimaryContent = TestMessages.Request };
        await m_db.Transport.OutputRequestSaveAsync(request, false);
        var messageId = Guid.NewGuid();
        await m_db.Transport.SetMessageIdAsync(request.Link, messageId);
        var save = new Smev3SaveInputResponse { EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Response, MessageId = Guid.NewGuid(), OriginalMessageId = messageId, MessagePrimaryContent = content, Attachments = attachments.ToList() };
        await m_db.Transport.InputResponseSaveAsync(save);
        return save.Link;
    }
}

/// <summary>
/// The exchange versions 1.1 and 1.3 (1.2 is the flow of <see cref="ExchangeFlow"/>): a consumer's
/// request is sent through the client of the version the exchange's WSDL names, and the provider
/// gets and acknowledges it.
/// </summary>
public sealed class ExchangeVersionTests
{
    [Theory]
    [InlineData("1.1")]
    [InlineData("1.3")]
    public async Task Request_TravelsFromConsumerToProviderThroughTheExchangeOfItsVersion(string version)
    {
        using var consumerCertificate = new TestCertificate();
        using var providerCertificate = new TestCertificate();
        using var consumer = new SmevDb();
        using var provider = new SmevDb();
        using var run = new ServiceRun();
        await using var exchange = Smev3ServerStub.Smev3ServerApp.Build(new[] { "--Urls", "http://127.0.0.1:0", "--Version", version, "--FtpRoot", run.FtpRoot });
        await exchange.StartAsync();
        var uri = exchange.Urls.First() + "/smev3/ws";
        consumer.SetExchange(uri, consumerCertificate.Serial, "ftp://127.0.0.1:2121");
        provider.SetExchange(uri, providerCertificate.Serial, "ftp://127.0.0.1:2121");
        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_INN_Singular, EnvType = Smev3EnvType.Test, MessagePrimaryContent = TestMessages.Request, IsTestMessage = true };
        await consumer.Transport.OutputRequestSaveAsync(request, true);

        run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", consumer), ServiceRun.Connection("Provider", provider) },
            new[] { ServiceRun.Smev3("SmevConnectionString", true, false, false), ServiceRun.Smev3("Provider", false, true, false) });
        run.Start();

        var received = await provider.WaitForAsync("select message_primary_content, ack from dbo.smev_3_in_request where ack is not null");
        Assert.Equal(new object?[] { TestMessages.Request, true }, received);
        Assert.Equal(7, consumer.Scalar("select last_state from dbo.smev_3_out_request where link = @link", ("link", request.Link)));
        await exchange.StopAsync();
    }
}
