/*
 * Carries the inputs of a single login attempt: request context, session, trimmed credentials,
 * target server and database, data source type and, for profile logins, authorization type and
 * certificate identifiers. The first constructor serves admin logins and sets IsAdminLogin; the
 * second serves profile logins and takes connection details from SqlClientSettings. The public
 * mutable fields for exception, client ids, RSA, certificate and client address are set by neither
 * constructor.
 */
using Allabex.Core.Configuration;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using System;
using Microsoft.AspNetCore.Http;

namespace Allabex.WebNext.Core.Models.Login;

public class PreLoginInfo
{
    public readonly HttpContext HttpContext;
    public readonly UserSession UserSession;
    public bool IsAdminLogin { get; }

    public readonly string Profile;
    public readonly string UserName;
    public readonly string LoginHint;
    public readonly string Password;
    public readonly DataSourceTypes DataSourceTypes;
    public readonly string Server;
    public readonly string Database;
    public readonly AuthorizationType AuthorizationType;
    public readonly string CertSerial;
    public readonly string CertIssuer;
    
    public Exception Exception;

    public string ClientId;
    public string XpksId;
    
    public string Resolution;
    public string RSA;
    public string Certificate;
    
    public string UserHostAddress;
    public string UserAgent;

    /// <summary>
    /// Admin login: IsAdminLogin is true, while Profile, AuthorizationType and the certificate
    /// fields keep their defaults. A data source type string that does not parse, such as null or
    /// "abc", falls back to KConstants.DefaultDataSourceType.
    /// </summary>
    public PreLoginInfo(
        HttpContext httpContext, 
        UserSession userSession, 
        string userName, 
        string loginHint, 
        string password, 
        string server, 
        string database,
        string dataSourceType
        )
    {
        HttpContext = httpContext;
        UserSession = userSession;
        // Null user name, password and login hint become empty strings after trimming.
        UserName = userName?.Trim() ?? "";
        Password = password?.Trim() ?? "";
        LoginHint = loginHint?.Trim() ?? "";
        Server = server;
        Database = database;
        DataSourceTypes = Enum.TryParse(dataSourceType, out DataSourceTypes dt) ? dt : KConstants.DefaultDataSourceType;
        IsAdminLogin = true;
    }

    /// <summary>
    /// Profile login: IsAdminLogin stays false. sqlClientSettings and its Server and DataBase must
    /// not be null, since they are dereferenced and trimmed directly.
    /// </summary>
    public PreLoginInfo(
        HttpContext httpContext, 
        UserSession userSession,
        string userName, 
        string loginHint, 
        string password,
        string profile, 
        SqlClientSettings sqlClientSettings, 
        AuthorizationType authorizationType,
        string certSerial,
        string certIssuer)
    {
        HttpContext = httpContext;
        UserSession = userSession;
        UserName = userName?.Trim() ?? "";
        Password = password?.Trim() ?? "";
        LoginHint = loginHint?.Trim() ?? "";
        Profile = profile?.Trim() ?? "";
        DataSourceTypes = sqlClientSettings.ConnectionSettings.DataSourceType;
        Server = sqlClientSettings.ConnectionSettings.Server.Trim();
        Database = sqlClientSettings.ConnectionSettings.DataBase.Trim();
        AuthorizationType = authorizationType;
        CertSerial = certSerial;
        CertIssuer = certIssuer;
    }
}
