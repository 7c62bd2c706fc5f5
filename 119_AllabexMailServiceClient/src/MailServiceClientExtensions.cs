using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.MailService.Client;

/// <summary>
/// Registration of the mail service client.
/// </summary>
public static class MailServiceClientExtensions
{
    /// <summary>
    /// Registers <see cref="IMailServiceClient"/> for the mail server of the section "MailService".
    /// Without its Host nothing is registered, so no mail leaves the system.
    /// </summary>
    public static IServiceCollection AddHttpMailServiceClient(this IServiceCollection services, IConfiguration configuration)
    {
        var section = configuration.GetSection(MailServiceSettings.NAME);
        if (string.IsNullOrEmpty(section.Get<MailServiceSettings>()?.Host))
            return services;

        services.Configure<MailServiceSettings>(section);
        services.AddSingleton<IMailServiceClient, SmtpMailServiceClient>();
        return services;
    }
}
