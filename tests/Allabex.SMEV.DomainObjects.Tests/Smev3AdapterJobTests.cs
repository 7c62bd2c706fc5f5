/*
 * Runs SMEV 3 adapters end to end against a PostgreSQL test database. Each test registers an
 * object whose edit function returns fixed rows, creates an outgoing request or response row, lets
 * the adapter fill that row, and then inspects what was stored. Success cases check that the
 * message content carries the row's values and that the state marks it as not yet sent. Failure
 * cases check that the error lands in the adapter's output data and that no content is stored. The
 * dependencies shared by the adapters are built per test instance in the constructor.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Documents;
using Allabex.DbClient;
using Allabex.EOD.Core.Models.Files;
using Allabex.SMEV.DomainModels.Smev3;
using Allabex.SMEV.DomainModels.Smev3.Adapter;
using Allabex.SMEV.DomainModels.Smev3.Adapter.ALLABEX;
using Allabex.SMEV.DomainModels.Smev3.Adapter.EPGU;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.EGRIP;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.EGRUL;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.IDERN;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.INN;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.ZPVIPEGR;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.NDFL3;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.ZADORG;
using Allabex.SMEV.DomainModels.Smev3.Adapter.MSTR;
using Allabex.SMEV.DomainModels.Smev3.Adapter.MVD;
using Allabex.SMEV.DomainModels.Smev3.Adapter.PFR;
using Allabex.SMEV.DomainModels.Smev3.Adapter.ROSTELEKOM;
using Allabex.SMEV.DomainModels.Smev3.Adapter.ZAGS;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Microsoft.Extensions.Logging.Abstractions;
using Npgsql;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The SMEV 3 adapters of 008: a request built from the object's edit data (PostgreSQL), checked
/// against its XSD and stored as an outgoing request queued for sending.
/// </summary>
public sealed class Smev3AdapterJobTests : IDisposable
{
    private readonly SmevDb _db = new();
    /// <summary>
    /// Handed to every adapter under test. It carries the transport proxy, the edit-outcome
    /// factory, the XML file factory and the XML verifier; the remaining positions are passed as
    /// null.
    /// </summary>
    private readonly Smev3AdapterDeps _deps;

    public Smev3AdapterJobTests()
    {
        // Runs the objects.sql script, copied beside the test assembly, on the database before any
        // test registers an object.
        _db.Run(_db.Settings.DataBase, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "objects.sql")));
        var factory = new KsDbClientFactory(new DbAccessProvider());
        // Each call creates a transport for the given settings, and all transports share one
        // client factory.
        GetSmev3Transport getTransport = settings => new Smev3Transport(settings, new Smev3TransportAdapter(factory));
        // Every edit outcome gets a new DocumentEditModel from this provider.
        var editModels = new ModelProvider<DocumentEditModel>(() => new DocumentEditModel(new BaseModelDeps(), new DbAccessProvider()));
        _deps = new Smev3AdapterDeps(new Smev3TransportProxy(new AdapterProxy<Smev3TransportWS>(() => new Smev3TransportWS(getTransport))),
            null, null, null, null, null, (dataSource, objCode) => new GetEditOutcome(dataSource, objCode, editModels), () => new EodFileXml(), null,
            () => new XmlVerify(new XmlValidator(NullLoggerFactory.Instance, () => new EodFileXml())));
    }

    public void Dispose() => _db.Dispose();

    /// <summary>
    /// Registers the object with an edit function that opens one cursor per select (v_link is the record).
    /// </summary>
    private void EditObject(string objCode, params string[] selects)
    {
        // For selects A and B this yields 'open c0 for A; return next c0;open c1 for B; return
        // next c1;', so the function returns the cursors in argument order.
        var cursors = string.Concat(selects.Select((select, i) => $"open c{i} for {select}; return next c{i};"));
        // Declares one refcursor variable per select, with the same c0, c1, … names opened above.
        var declare = string.Concat(selects.Select((_, i) => $"c{i} refcursor;"));
        // The generated function ignores v_link, so every record link sees the same rows.
        // sys_object_tables gets one row per select, with orders 1..n and names t0..t(n-1); two
        // selects give (1, 't0') and (2, 't1'), so cursor ci pairs with table ti.
        _db.Run(_db.Settings.DataBase, $"create function dbo.{objCode}_edit(v_link text) returns setof refcursor language plpgsql as $$ declare {declare} begin {cursors} end $$;" +
            "insert into dbo.sys_objects (obj_code, edit_proc) values (@obj, @proc);" +
            "insert into dbo.sys_object_tables (obj_code, orders, name) select @obj, n, 't' || (n - 1) from generate_series(1, @count) n;",
            new NpgsqlParameter("obj", objCode), new NpgsqlParameter("proc", $"dbo.{objCode}_edit"), new NpgsqlParameter("count", selects.Length));
    }

    /// <summary>
    /// Sends the object's record: a new outgoing request, which the adapter fills.
    /// </summary>
    private async Task<Smev3OutData> SendAsync(ISmev3Adapter adapter, string objCode)
    {
        // Adds a request row with env_type 0 and takes its generated link as text, the form that
        // Links holds.
        var link = _db.Run(_db.Settings.DataBase, "insert into dbo.smev_3_out_request (env_type) values (0) returning link")!.ToString()!;
        // Only one link is sent, so the result must hold exactly one output data, and
        // Assert.Single fails otherwise.
        var result = await adapter.SendRequestAsync(new SendRequestArgs { DataSource = new DataSource(_db.Settings), ObjCode = objCode, Links = new() { link } }, default);
        return Assert.Single(result.OutDatas);
    }

    /// <summary>
    /// Reads the column from the first row returned, which is the one SendAsync created since each
    /// test sends once. DBNull is turned into null so that Assert.Null and casts to string work.
    /// </summary>
    private object? OutRequest(string column) => _db.Run(_db.Settings.DataBase, $"select {column} from dbo.smev_3_out_request") is var value && value is DBNull ? null : value;

    /// <summary>
    /// {0} is the organisation's INN, filled in by string.Format.
    /// </summary>
    private const string InnOrganisation = "select 'ООО Ромашка' as ulname, '1027700132195' as ulogrn, '{0}' as ulinn";
    private const string InnPerson = "select 'Иванов' as fm, 'Иван' as im, null as ot, '21' as doctypecode, '45 10' as docser, '123456' as docnum, null as docissuer," +
        " null as docissuercode, null as docdate, timestamp '1980-01-02' as birthdate, null as birthplace, 'r1' as reqid";

    /// <summary>
    /// {0} is the document type, so a test can pass a code the adapter knows or one it does not.
    /// </summary>
    private const string MvdPerson = "select 2 as reg_adr_type, 'Петров' as fm, 'Пётр' as im, null as ot, timestamp '1990-05-06' as birth_date," +
        " {0} as doc_type, '4510' as doc_ser, '123456' as doc_num, timestamp '2010-01-01' as doc_issue_date";

    [Fact]
    public async Task InnGroup_RequestOfOrganisationAndPersonsIsStoredForSending()
    {
        // Two cursors, matched to t0 and t1: the organisation first, then the person.
        EditObject("msu_inn_gr", string.Format(InnOrganisation, "7702070139"), InnPerson);

        var outData = await SendAsync(new InnGroupAdapter(_deps), "msu_inn_gr");

        // The errors are joined into the assertion message, so a failing run shows the adapter's
        // protocol.
        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        var content = (string)OutRequest("message_primary_content")!;
        Assert.Contains("7702070139", content);
        Assert.Contains("Иванов", content);
        // A request that builds without errors is left waiting to be sent.
        Assert.Equal((int)Smev3State.NotSend, OutRequest("last_state"));
    }

    [Fact]
    public async Task MvdLivingPlace_RequestByPassportIsStored()
    {
        // Passes document type 1, which the living-place adapter accepts.
        EditObject("mvd_living", string.Format(MvdPerson, 1));

        var outData = await SendAsync(new MvdGismuExportLivingPlaceRegistrationAdapter(_deps), "mvd_living");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        var content = (string)OutRequest("message_primary_content")!;
        Assert.Contains("livingPlaceRegistrationRequest", content);
        Assert.Contains("2417602575411976106", content);
    }

    [Fact]
    public async Task MvdStayingPlace_UnknownDocumentTypeGoesToProtocol()
    {
        // Document type 9 has no mapping in the staying-place adapter, so building the request
        // must fail.
        EditObject("mvd_staying", string.Format(MvdPerson, 9));

        var outData = await SendAsync(new MvdGismuExportStayingPlaceRegistrationAdapter(_deps), "mvd_staying");

        // The unknown code appears in the errors, no content is written, and last_state is still
        // set to 1 instead of being left null.
        Assert.Contains(outData.Errors, error => error.Contains('9'));
        Assert.Null(OutRequest("message_primary_content"));
        Assert.Equal(1, OutRequest("last_state"));
    }

    /// <summary>
    /// Query types 2 and 5 lead to different request roots; type 7 has no mapping, and a null root
    /// marks that case.
    /// </summary>
    [Theory]
    [InlineData(2, "BenefitsOnDateRequest")]
    [InlineData(5, "BapForPeriodRequest")]
    [InlineData(7, null)]
    public async Task Bap_RequestOfQueryTypeIsStored_UnknownTypeGoesToProtocol(int queryType, string? root)
    {
        EditObject("pfr_bap", $"select {queryType} as query_type, timestamp '2024-01-01' as date, timestamp '2024-01-01' as date_begin, 3 as duration," +
            " 'Сидоров' as fm, 'Семён' as im, '' as ot, '112-233-445 95' as ssn, null as birthdate, 1 as sex_n");

        var outData = await SendAsync(new BapAdapter(_deps), "pfr_bap");

        if (root == null)
        {
            // The error quotes the value, so the check looks for "7" with its quotes rather than a
            // bare digit that could appear elsewhere in the text.
            Assert.Contains(outData.Errors, error => error.Contains("\"7\""));
            return;
        }

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        Assert.Contains(root, (string)OutRequest("message_primary_content")!);
    }

    /// <summary>
    /// A year-only birth date, an empty patronymic and no death date go as the schema's partial date and "absent" markers.
    /// </summary>
    [Fact]
    public async Task IdErn_RequestOfPersonDocumentsIsStored()
    {
        // Two cursors: the request id first, then the person document, matched to t0 and t1 in
        // that order.
        EditObject("fns_idern_req", "select gen_random_uuid() as req_id",
            "select gen_random_uuid() as doc_id, 'Иванов' as fm, 'Иван' as im, '' as ot, '1' as sex, timestamp '1980-01-02' as birth_date, 4 as birth_date_type," +
            " null::timestamp as death_date, null::int as death_date_type, 1 as fl_id_type, '11223344595' as snils, '' as inn, '' as esia_id, '' as birth_act_num," +
            " timestamp '1980-02-01' as birth_act_date");

        var outData = await SendAsync(new IdErnAdapter(_deps), "fns_idern_req");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        var content = (string)OutRequest("message_primary_content")!;
        // The eleven SNILS digits from the row come back grouped, so '11223344595' becomes
        // '112-233-445 95'.
        Assert.Contains("СНИЛС>112-233-445 95<", content);
        Assert.Contains(">1980</Год>", content);
        Assert.Contains(">0</ПрОтчество>", content);
        Assert.Contains("ПрДатаСмерт>0<", content);
    }

    /// <summary>
    /// The event date is stamped and saved through the object's save function before the request is built from the record.
    /// </summary>
    [Fact]
    public async Task LkOrderEvent_StatusEventIsStampedSavedAndStored()
    {
        // Creates the table that both the edit and save functions use; event_date starts null, so
        // a non-null value later shows that the save ran.
        _db.Run(_db.Settings.DataBase, "create table dbo.lk_event as select 77::bigint as order_id, 'c' as comment, 'a' as author, 1 as env_type, 2 as type," +
            " true as status_cancel_allowed, false as status_send_message_allowed, 2 as status_code_type, 3 as status_tech_code, null::timestamp as event_date;" +
            "create function dbo.lk_event_save(v_link text, v_data text) returns text language sql as" +
            " $$ update dbo.lk_event set event_date = (v_data::json->'t0'->0->>'event_date')::timestamp; select v_link $$;");
        EditObject("lk_event", "select * from dbo.lk_event");
        // Setting save_proc after EditObject gives the object a save function, which this adapter
        // calls before it builds the request.
        _db.Run(_db.Settings.DataBase, "update dbo.sys_objects set save_proc = 'dbo.lk_event_save' where obj_code = 'lk_event'");
        // This adapter takes its own model provider in addition to _deps.
        var editModels = new ModelProvider<DocumentEditModel>(() => new DocumentEditModel(new BaseModelDeps(), new DbAccessProvider()));

        var outData = await SendAsync(new LkOrderEventAdapter(_deps, editModels), "lk_event");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        // A non-null event_date shows the stamped value went through the save function.
        Assert.NotNull(_db.Run(_db.Settings.DataBase, "select event_date from dbo.lk_event") as DateTime?);
        var content = (string)OutRequest("message_primary_content")!;
        // The row's env_type 1 is expected to appear as env="PRODUCTION", and status_tech_code 3
        // as the techCode element.
        Assert.Contains("env=\"PRODUCTION\"", content);
        Assert.Contains("<techCode>3</techCode>", content);
    }

    [Fact]
    public async Task VipIP_RequestByOgrnipIsStored()
    {
        // Only the OGRNIP is set; the INN is null.
        EditObject("fns_egrip_req", "select '304500116000157' as ogrnip, null as inn, 'd-1' as case_num");

        var outData = await SendAsync(new VipIPAdapter(_deps), "fns_egrip_req");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        Assert.Contains("ОГРНИП>304500116000157<", (string)OutRequest("message_primary_content")!);
    }

    [Fact]
    public async Task VipUL_RequestByInnWithoutOgrnIsStored()
    {
        // With ogrn null, the request must be built from the INN.
        EditObject("fns_egrul_req", "select null as ogrn, '7702070139' as inn, 'd-2' as case_num");

        var outData = await SendAsync(new VipULAdapter(_deps), "fns_egrul_req");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        Assert.Contains("ИННЮЛ>7702070139<", (string)OutRequest("message_primary_content")!);
    }

    /// <summary>
    /// The object code picks the registry: the EGRIP code gives Реестр="2" and the other gives "1".
    /// The subject comes from ogrn or inn, whichever is set.
    /// </summary>
    [Theory]
    [InlineData("FNS_ZPVIPEGRIP_REQ", "'304500116000157'", "null", "ОГРНИПВып>304500116000157<")]
    [InlineData("FNS_ZPVIPEGRUL_REQ", "null", "'7702070139'", "ИННЮЛВып>7702070139<")]
    public async Task Zpvipegr_RegistryFollowsObjectCodeAndSubjectItsOgrnOrInn(string objCode, string ogrn, string inn, string expected)
    {
        // ogrn and inn are spliced in as SQL text, so the argument 'null' produces a real null
        // column.
        EditObject(objCode, $"select 'ООО Ромашка' as ulname, '7702070139' as ulinn, '1027700132195' as ulogrn, {ogrn} as ogrn, {inn} as inn");

        var outData = await SendAsync(new FnsZpvipegrAdapter(_deps), objCode);

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        var content = (string)OutRequest("message_primary_content")!;
        Assert.Contains(expected, content);
        Assert.Contains(objCode.Contains("EGRIP") ? "Реестр=\"2\"" : "Реестр=\"1\"", content);
    }

    /// <summary>
    /// Empty patronymic and region go as the schema's "absent" markers.
    /// </summary>
    [Fact]
    public async Task ZagsBrakRastInf_RequestOfPersonsIsStored()
    {
        // The request header goes in the first cursor and the person in the second.
        EditObject("zags_brakrastinf_req", "select 'r-1' as req_id, '1' as norm_code, 'Запрос суда' as base_doc",
            "select 'd-1' as doc_id, 'Иванов' as fm, 'Иван' as im, '' as ot, timestamp '1980-01-02' as birth_date, '11223344595' as snils, null as region");

        var outData = await SendAsync(new ZagsBrakRastInfAdapter(_deps), "zags_brakrastinf_req");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        var content = (string)OutRequest("message_primary_content")!;
        Assert.Contains("СНИЛС=\"112-233-445 95\"", content);
        // The birth timestamp is written as a calendar date without a time part.
        Assert.Contains("ДатаРождКаленд>1980-01-02<", content);
        Assert.Contains(">1</z:ПрРегионРегАГС>", content);
    }

    /// <summary>
    /// Sends the object's record: a new outgoing response to a new incoming request, which the
    /// adapter fills; the select names the incoming request {0}.
    /// </summary>
    private async Task<Smev3OutRespData> SendResponseAsync(ISmev3Adapter adapter, string objCode, string select)
    {
        // The incoming request is created first, so the response row can reference it.
        var inRequest = _db.Run(_db.Settings.DataBase, "insert into dbo.smev_3_in_request (env_type) values (0) returning link");
        // The response row points at the incoming request; its link, as text, is what the adapter
        // receives.
        var link = _db.Run(_db.Settings.DataBase, "insert into dbo.smev_3_out_response (link_in_request) values (@request) returning link", new NpgsqlParameter("request", inRequest))!.ToString()!;
        // The select is formatted with the incoming request's link, so the record's
        // link_in_request matches the row just created.
        EditObject(objCode, string.Format(select, inRequest));
        var result = await adapter.SendResponseAsync(new SendResponseArgs { DataSource = new DataSource(_db.Settings), ObjCode = objCode, Links = new() { link } }, default);
        return Assert.Single(result.OutDatas);
    }

    [Fact]
    public async Task ExtractPropertyRegister_ResponseToIncomingRequestIsStoredForSending()
    {
        // {0} becomes the link of the incoming request.
        var outData = await SendResponseAsync(new ExtractPropertyRegisterAdapter(_deps), "extract_prop_reg_resp",
            "select {0} as link_in_request, 764553722 as order_id, '3' as org_code, null as tech_code, 'Исполнено' as comment");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        var content = (string)_db.Run(_db.Settings.DataBase, "select message_primary_content from dbo.smev_3_out_response")!;
        Assert.Contains("orgCode>3<", content);
        Assert.Contains("764553722", content);
        // A response that builds without errors waits as NotSend, just like a request.
        Assert.Equal((int)Smev3State.NotSend, _db.Run(_db.Settings.DataBase, "select last_state from dbo.smev_3_out_response"));
    }

    [Theory]
    [InlineData("v1_0_0", "stove-heating/1.0.0")]
    [InlineData("v1_0_1", "stove-heating/1.0.1")]
    [InlineData("v9", null)]
    public async Task StoveHeating_ResponseInVersionOfRequest_UnknownVersionGoesToProtocol(string version, string? ns)
    {
        // Inside the interpolated string {{0}} becomes {0}, which SendResponseAsync then fills
        // with the incoming link; the version and the other values are fixed here.
        var outData = await SendResponseAsync(new StoveHeatingAdapter(_deps), "stove_heating_3_resp",
            $"select {{0}} as link_in_request, '{version}' as version, 'r-1' as req_id, '45000000' as oktmo, 'isc' as isc, 12.5 as area," +
            " '77' as adr_region_code, 'г' as adr_region_type, 'Москва' as adr_region_name, null as adr_district_type, null as adr_district_name," +
            " null as adr_city_type, null as adr_city_name, null as adr_npunkt_type, null as adr_npunkt_name, 'ул' as adr_street_type," +
            " 'Тверская' as adr_street_name, '1' as adr_house_num, null as adr_building_num, null as adr_apartment_num");

        // Read with "as string", so a null column yields null instead of throwing.
        var content = _db.Run(_db.Settings.DataBase, "select message_primary_content from dbo.smev_3_out_response") as string;
        if (ns == null)
        {
            // An unknown version is reported by name and leaves the content null.
            Assert.Contains(outData.Errors, error => error.Contains("v9"));
            Assert.Null(content);
            return;
        }

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        Assert.Contains(ns, content);
        Assert.Contains("Тверская", content);
        Assert.Contains("12.5", content);
    }

    /// <summary>
    /// Takes two format passes. Format(Issuance, "null") turns {0} into the portal environment and
    /// {{0}} into {0}. SendResponseAsync then fills that {0} with the incoming link.
    /// </summary>
    private const string Issuance = "select {{0}} as link_in_request, {0} as epgu_env_type, '45000000' as oktmo, 'isc' as isc, 7001 as order_id," +
        " 3 as status_code, 'Готово' as comment, false as cancel_allowed, false as send_message_allowed";

    [Fact]
    public async Task IssuanceDocuments_WithoutPortalEnvironmentGoesToProtocol()
    {
        // Passing "null" leaves epgu_env_type null.
        var outData = await SendResponseAsync(new IssuanceDocumentsAdapter(_deps), "issuance_docs_3_resp", string.Format(Issuance, "null"));

        // The exact protocol message for a missing portal environment must be among the errors,
        // and nothing is written.
        Assert.Contains("Не указана среда ЕПГУ.", outData.Errors);
        Assert.Null(_db.Run(_db.Settings.DataBase, "select message_primary_content from dbo.smev_3_out_response") as string);
    }

    [Fact]
    public async Task SocialContracts_RequestOfAnotherInfoTypeGoesToProtocol()
    {
        // The incoming request's info type code names a different service, so the adapter refuses
        // to answer it.
        var outData = await SendResponseAsync(new SocialCommercialContractsAdapter(_deps), "social_contract_resp",
            "select {0} as link_in_request, 'stoveheating_v1_0_0' as in_req_info_type_code, 0 as rejection_type");

        // The error names the code in its own casing, StoveHeating_v1_0_0, not the lower-case
        // value from the row.
        Assert.Contains(outData.Errors, error => error.Contains("StoveHeating_v1_0_0"));
    }
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public async Task SocialContracts_AnswerWithFamilyOrRejectionIsStored(int rejection)
    {
        // Built by hand instead of through SendResponseAsync, because this object needs two
        // cursors: the answer, then the family members.
        var inRequest = _db.Run(_db.Settings.DataBase, "insert into dbo.smev_3_in_request (env_type) values (0) returning link");
        var link = _db.Run(_db.Settings.DataBase, "insert into dbo.smev_3_out_response (link_in_request) values (@r) returning link", new NpgsqlParameter("r", inRequest))!.ToString()!;
        // The test expects rejection_type 0 to send the family answer and 1 to send a rejection;
        // the columns for both branches are present in either case.
        EditObject("social_contract_resp", $"select {inRequest} as link_in_request, 'SocialCommercialContracts_1_0_2' as in_req_info_type_code, {rejection} as rejection_type," +
            " 'ACCESS_DENIED' as rejection_code, 'нет' as rejection_description, 'Д-1' as lessor_doc_name, '5' as lessor_doc_number, timestamp '2020-01-02' as lessor_doc_date," +
            " 'Петров' as employer_fm, 'Пётр' as employer_im, null as employer_ot, 'P-1' as premises_decision_number, timestamp '2020-01-03' as premises_decision_date," +
            " 'N-1' as contract_number, timestamp '2020-01-04' as contract_date, 'Курск' as municipality_name, 'Администрация' as authority_name, 'город' as premises_owner," +
            " 'социальный' as housing_type, 'ул. Ленина, 1' as housing_address, '40.5' as housing_area, 2 as room_count", "select 'Петрова' as member");

        var result = await new SocialCommercialContractsAdapter(_deps).SendResponseAsync(new SendResponseArgs { DataSource = new DataSource(_db.Settings), ObjCode = "social_contract_resp", Links = new() { link } }, default);

        var outData = Assert.Single(result.OutDatas);
        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        // coalesce picks the message content when present and the rejection code otherwise, so one
        // query covers both branches.
        var content = _db.Run(_db.Settings.DataBase, "select coalesce(message_primary_content, rejection_code) from dbo.smev_3_out_response") as string;
        Assert.Contains(rejection == 0 ? "Петрова" : "ACCESS_DENIED", content);
    }

    [Fact]
    public async Task InnSingular_RequestOfPersonForOrganisationIsStored()
    {
        EditObject("msu_inn_fl", "select 'ООО Ромашка' as ulname, '1027700132195' as ulogrn, '7702070139' as ulinn, 'Иванов' as fm, 'Иван' as im, null as ot," +
            " '21' as doctype, '45 10' as docser, '123456' as docnum, null as docdate, null as docwhom, null as docwhomcode, timestamp '1980-01-02' as birthdate, null as birthplace");

        var outData = await SendAsync(new InnSingularAdapter(_deps), "msu_inn_fl");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        Assert.Contains("Иванов", (string)OutRequest("message_primary_content")!);
    }

    /// <summary>
    /// Without an INN the person goes by document and birth date.
    /// </summary>
    [Fact]
    public async Task Ndfl3_IncomeRequestOfPersonByDocumentIsStored()
    {
        // inn is null, so the person has to be identified by document and birth date.
        EditObject("fns_ndfl3", "select '2023' as year, 'Иванов' as fm, 'Иван' as im, null as ot, null as inn, '21' as doc_type, '45 10' as doc_ser," +
            " '123456' as doc_num, timestamp '1980-01-02' as birth_date");

        var outData = await SendAsync(new Ndfl3Adapter(_deps), "fns_ndfl3");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        var content = (string)OutRequest("message_primary_content")!;
        Assert.Contains("2023", content);
        // The document series and number are joined with a space, so '45 10' and '123456' give '45
        // 10 123456'.
        Assert.Contains("45 10 123456", content);
    }

    [Fact]
    public async Task Zadorg_DebtRequestOfOrganisationIsStored()
    {
        EditObject("fns_get_debts", "select '7702070139' as inn");

        var outData = await SendAsync(new ZadorgAdapter(_deps), "fns_get_debts");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        Assert.Contains("7702070139", (string)OutRequest("message_primary_content")!);
    }

    /// <summary>
    /// Without a passport number the request goes by the person's data.
    /// </summary>
    [Fact]
    public async Task MvdPassportFull_RequestByPersonDataIsStored()
    {
        // Series, number and issue date are all null.
        EditObject("mvd_pass_full", "select null as doc_ser, null as doc_num, null as doc_issue_date, 'Петров' as fm, 'Пётр' as im, null as ot," +
            " timestamp '1990-05-06' as birth_date, '11223344595' as snils, null as inn");

        var outData = await SendAsync(new MvdGismuEsflPassportFullByPersonDocAdapter(_deps), "mvd_pass_full");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        Assert.Contains("Петров", (string)OutRequest("message_primary_content")!);
    }

    [Fact]
    public async Task ExtractSnils_RequestByPassportIsStored()
    {
        EditObject("pfr_snils_ad", "select 'Сидоров' as fm, 'Семён' as im, null as ot, timestamp '1970-03-04' as birthdate, 1 as sex_n, '4510' as doc_ser," +
            " '123456' as doc_num, timestamp '2015-01-01' as doc_issue_date, 'ОВД' as doc_issuer");

        var outData = await SendAsync(new ExtractSnilsByAdditionalDataAdapter(_deps), "pfr_snils_ad");

        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        Assert.Contains("Сидоров", (string)OutRequest("message_primary_content")!);
    }
}
