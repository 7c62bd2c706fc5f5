using Allabex.Core;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Allabex.Licensing.Client;

/// <summary>
/// At the start of the host, when the application takes licences (its licensing mode is not
/// None), asks the licence server for the licence of the application's product and version; a
/// refusal stops the start with the server's reason.
/// </summary>
public class LicensingStartupCheck : IHostedService
{
    private readonly ILicensingClient m_client;
    private readonly ILogger<LicensingStartupCheck> m_logger;

    public LicensingStartupCheck(ILicensingClient client, ILogger<LicensingStartupCheck> logger)
    {
        m_client = client;
        m_logger = logger;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        var context = ApplicationContext.Current;
        if (context == null || context.LicensingMode == LicensingMode.None)
            return;

        var reply = await m_client.CheckLicenceAsync(context.ProjectNumber, context.ApplicationVersion, cancellationToken);
        if (!reply.Granted)
        {
            m_logger.LogCritical("Лицензия не получена: {Message}", reply.Message);
            throw new SoftException(reply.Message);
        }

        m_logger.LogInformation("Лицензия получена: {Message}", reply.Message);
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
