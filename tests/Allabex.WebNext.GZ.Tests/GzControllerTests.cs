/*
 * Checks several GZ endpoints against a host started with a setup SQL script. The help and
 * bug-tracker links are read back from settings rows. The RTS token endpoint hands out a stored
 * authorization once and then reports the unknown RID, and the RTS auth endpoint builds its
 * redirect from the address the client used. The user correspondent combines a table row with
 * session fields, and the auto-fill config groups rules by trigger and answers a repeated stamp as
 * not modified. Each test starts its own host and disposes it when the test ends.
 */
using Allabex.Core.DomainObjects;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// GzController's links from the settings, GzProjectClassController's correspondent of the user and
/// AdfModeController's auto-fill rules.
/// </summary>
public class GzControllerTests
{
    [Fact]
    public async Task HelpAndBugTrackerLinks_AreTheSettings()
    {
        // The two settings rows are returned verbatim by the GET actions; the test only compares
        // strings, so the example addresses are never contacted.
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.sys_obj_settings (obj_code, prop_code, value) values ('NASTR_WT_HELPGZ_MAIN_HREF', 'CHAR_VALUE', 'https://help.example/gz'),
                ('NASTR_WT_BUGTRACK_MAIN_HREF', 'CHAR_VALUE', 'https://bugs.example');
            """);

        Assert.Equal("https://help.example/gz", await host.Client.GetStringAsync("/Gz/GetHelpTopic"));
        Assert.Equal("https://bugs.example", await host.Client.GetStringAsync("/Gz/GetBugTracking"));
    }

    [Fact]
    public async Task RtsToken_DropsTheStoredAuthorization_AndAnUnknownRidIsAnError()
    {
        // The functions read and delete rows of rts_state, so after the endpoint runs the test can
        // count what is left; the get function yields the tokens a1 and r1 for any stored rid.
        await using var host = await TorgiHost.StartAsync("""
            create table rts_state (rid uuid, state uuid);
            insert into rts_state values ('6f1c1a2e-0000-4000-8000-000000000001', gen_random_uuid());
            create or replace function gzw_rts_auth_settings() returns table ("Url" text, "ClientId" text, "ClientSecret" text, "Scope" text, "RedirectUri" text)
                language sql as $$ select 'http://127.0.0.1:9', 'gz', 's', '', null::text $$;
            create or replace function gzw_rts_get_auth_state(v_rid uuid) returns table (rid uuid, uid int, state uuid, "accessToken" text, "refreshToken" text, expires timestamp, "refreshTokenExpires" timestamp)
                language sql as $$ select s.rid, 7, s.state, 'a1', 'r1', null::timestamp, null::timestamp from rts_state s where s.rid = v_rid $$;
            create or replace function gzw_rts_delete_auth_state(v_rid uuid) returns void language sql as $$ delete from rts_state where rid = v_rid $$;
            """);
        // The rid matches the single seeded row, and ci carries the session's client id.
        var path = $"/Gz/RtsToken?rid=6f1c1a2e-0000-4000-8000-000000000001&ci={host.Session.ClientId}";

        // The same rid is posted twice: the first call finds the state and deletes it, so the
        // second call has nothing left to find.
        var dropped = await host.PostAsync(path, new { });
        var again = await host.PostAsync(path, new { });

        // The first answer holds the stored access token, and the delete function has left
        // rts_state with no rows.
        Assert.Contains("a1", dropped.Text);
        Assert.Equal(0L, await host.Database.ScalarAsync("select count(*) from rts_state"));
        // Once the state is gone, the second answer is the not-found message for the RID rather
        // than a token.
        Assert.Contains("Не найдена информация по указанному RID", again.Text);
    }

    [Fact]
    public async Task RtsAuth_SendsThePlatformBackToTheAddressTheClientReachedTheHostBy()
    {
        // RedirectUri comes back null from the settings function, and the set function returns two
        // fresh uuids, so the endpoint can build its code URL without any stored rows.
        await using var host = await TorgiHost.StartAsync("""
            create or replace function gzw_rts_auth_settings() returns table ("Url" text, "ClientId" text, "ClientSecret" text, "Scope" text, "RedirectUri" text)
                language sql as $$ select 'http://127.0.0.1:9', 'gz', 's', '', null::text $$;
            create or replace function gzw_rts_set_auth_state(v_cuser text, out v_rid uuid, out v_ustate uuid) language sql as $$ select gen_random_uuid(), gen_random_uuid() $$;
            """);

        var answer = JObject.Parse(await host.Client.GetStringAsync("/Gz/RtsAuth?ci=" + host.Session.ClientId));

        // With no RedirectUri in the settings, the expected value is the client's base address
        // plus GZ/RtsAuth and the same ci; the concatenation assumes BaseAddress ends in a slash.
        Assert.Equal(host.Client.BaseAddress + "GZ/RtsAuth?ci=" + host.Session.ClientId, (string)answer["redirectUri"]);
        // Only the prefix fixed by the settings (Url and ClientId) is compared; the whole answer
        // is the failure message.
        Assert.True(((string)answer["codeUrl"]).StartsWith("http://127.0.0.1:9/auth/oauth2/authorize/customer?response_type=code&client_id=gz"), answer.ToString());
    }

    [Fact]
    public async Task UserCorrInfo_GivesTheUsersCorrespondent_WithTheNameAndPostOfTheSession()
    {
        // The insert lists no columns, so its values must follow the column order of
        // dbo.user_corr_info.
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.user_corr_info values (7, '40702810000000000001', '30101810000000000225', '044525225', 'ПАО Сбербанк');
            """);
        // The name and post come from the session's ProjectClass rather than from the table, so
        // they are set on the session before the call.
        host.Session.ProjectClass = new ProjectClassOutcome { UserName = "Иванов И. И.", UserPost = "Контрактный управляющий" };

        var (status, text) = await host.PostAsync("/GzProjectClass/UserCorrInfo", new { });

        // The body is passed as the message, so a non-200 answer shows its error text.
        Assert.True(status == 200, text);
        var info = JObject.Parse(text);
        // One tuple compares the account and correspondent name taken from the row with the post
        // taken from the session.
        Assert.Equal(("40702810000000000001", "ПАО Сбербанк", "Контрактный управляющий"), ((string)info["account"], (string)info["corrName"], (string)info["userPost"]));
    }

    [Fact]
    public async Task GetAdfConfig_GroupsTheRulesByTriggerAndValue_AndAnswersAnUnchangedStampAsNotModified()
    {
        // Both rules watch the field kind: the first fires on the value 1 and fills law with a
        // lock, while the second has trigger_key any with a null value and fills note.
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.adf_rules (obj_code, trigger_field_data, trigger_field_key, trigger_key, trigger_value, depend_field_data, fill_key, fill_value, depend_field_lock)
            values ('GZ_CONTRACT', 'kind', 'KIND', 'value', '1', 'law', 'value', '44-ФЗ', true),
                   ('GZ_CONTRACT', 'kind', 'KIND', 'any', null, 'note', 'value', '', false);
            """);

        var config = JObject.Parse(await host.Client.GetStringAsync("/AdfMode/GetAdfConfig?objCode=GZ_CONTRACT&corr=1"));
        // The rules come back keyed by the trigger field's data name.
        var kind = config["adfRules"]!["kind"]!;
        // A rule with a value sits under trigger_key#trigger_value (here value#1), and
        // depend_field_lock appears as needLock; the any rule with no value lands in
        // defaultAdfFillRules.
        Assert.Equal(("44-ФЗ", true, "note"), ((string)kind["adfFillRules"]!["value#1"]![0]!["fillValue"], (bool)kind["adfFillRules"]!["value#1"]![0]!["needLock"],
            (string)kind["defaultAdfFillRules"]![0]!["fieldData"]));

        // Sending the stamp from the first answer back makes the action report isNotModified
        // instead of resending the config.
        var again = JObject.Parse(await host.Client.GetStringAsync($"/AdfMode/GetAdfConfig?objCode=GZ_CONTRACT&corr=1&adfStamp={config["stamp"]}"));
        Assert.True((bool)again["isNotModified"]);
    }
}
