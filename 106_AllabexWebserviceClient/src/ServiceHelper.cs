using Allabex.Core.Data;
using Allabex.Services.Common.SslPolicy;

namespace Allabex.Webservice.Client;

/// <summary>
/// Talks to the application service of a data source that works through one (ServiceUrl set):
/// what the service is (GET ServiceInfo) and the user's token for its database (POST Token with
/// the user's name and password).
/// </summary>
public class ServiceHelper
{
    private readonly IServerCertificateValidator m_serverCertificateValidator;

    public ServiceHelper(IServerCertificateValidator serverCertificateValidator)
    {
        m_serverCertificateValidator = serverCertificateValidator;
    }

    public AppService GetAppService(DataSource dataSource)
    {
        return new AppService(dataSource.ConnectionSettings.ServiceUrl, m_serverCertificateValidator);
    }

    /// <summary>
    /// The application service of the data source; with <paramref name="trustServerCertificate"/> its address's
    /// certificate is trusted first.
    /// </summary>
    public AppService GetAppService(DataSource dataSource, bool trustServerCertificate)
    {
        if (trustServerCertificate)
            m_serverCertificateValidator.AddTrustServerCertificates(dataSource.ConnectionSettings.ServiceUrl);
        return GetAppService(dataSource);
    }

    /// <summary>
    /// What the service is for the product of the given module (GET ServiceInfo?product=...); the platform's when
    /// the name is empty.
    /// </summary>
    public Task<ServiceInfo> GetServiceInfoAsync(string productDllName, AppService appService, CancellationToken cancellationToken = default)
    {
        return string.IsNullOrEmpty(productDllName)
            ? GetServiceInfoAsync(appService, cancellationToken)
            : appService.GetAsync<ServiceInfo>("ServiceInfo?product=" + Uri.EscapeDataString(productDllName), cancellationToken);
    }

    public Task<ServiceInfo> GetServiceInfoAsync(AppService appService, CancellationToken cancellationToken = default)
    {
        return appService.GetAsync<ServiceInfo>("ServiceInfo", cancellationToken);
    }

    /// <summary>
    /// Signs the user of the data source in to the service and keeps the token it gives in
    /// <see cref="DataSource.AccessToken"/>.
    /// </summary>
    public async Task SetDbTokenAsync(DataSource dataSource, CancellationToken cancellationToken = default)
    {
        using var appService = GetAppService(dataSource);
        var settings = dataSource.ConnectionSettings;
        dataSource.AccessToken = await appService.PostAsync<string>("Token", new { userName = settings.UserName, password = settings.Password, dataBase = settings.DataBase },
            cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Changes the certificate of the user at the authorization service (POST ChangeUserCertificate
    /// with the administrator's login and password hash, the user's name and the certificate's serial
    /// number and issuer). The answer: 0 changed, 1 authentication failed, 2 user not found.
    /// </summary>
    public int ChangeUserCertificate(string authService, string login, string passwordHash, string userName, string serialNumber, string issuer)
    {
        using var appService = new AppService(authService, m_serverCertificateValidator);
        return appService.PostAsync<int>("ChangeUserCertificate", new { login, passwordHash, userName, serialNumber, issuer })
            .GetAwaiter().GetResult();
    }

    /// <summary>
    /// Signs in to the business process service <paramref name="service"/> (the database <paramref name="dataBase"/> on
    /// <paramref name="server"/>, as <paramref name="login"/>) and runs the macro of <paramref name="requestXml"/>; the answer (XML).
    /// </summary>
    public static string ExecuteMacroSignIn(Allabex.DbClient.ConnectionSettings connection, string service, string server, string dataBase,
        string domain, string login, string password, string requestXml)
    {
        throw new NotSupportedException("The sign-in to the business process service and its call of a macro are shown in no part.");
    }
}
