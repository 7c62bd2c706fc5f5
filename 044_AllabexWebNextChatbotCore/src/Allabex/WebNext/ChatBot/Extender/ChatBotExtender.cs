using Allabex.Core.DomainObjects.Adapters;
using Allabex.WebNext.ChatBot.Service;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.ChatBot.Extender;

/// <summary>
/// Registration of the chatbot service client.
/// </summary>
public static class ChatBotExtender
{
    /// <summary>
    /// Binds the section "ChatBot" and registers <see cref="ChatBotService"/> as an HTTP client of the
    /// chatbot service at its Url, and the adapter of the user's documents.
    /// </summary>
    public static IServiceCollection AddHttpChatBotServiceClient(this IServiceCollection services, IConfiguration configuration)
    {
        // 041's start (AddChatbot) and 049's both call this: the settings are bound once, or their lists come twice
        if (System.Linq.Enumerable.Any(services, d => d.ServiceType == typeof(ChatBotAdapter)))
            return services;
        var section = configuration.GetSection(ChatBotSettings.NAME);
        services.Configure<ChatBotSettings>(section);
        var url = section.Get<ChatBotSettings>()?.Url;

        services.AddHttpClient<ChatBotService>(client =>
        {
            // Paths of the service are relative, so the base address ends with a slash.
            if (!string.IsNullOrEmpty(url))
                client.BaseAddress = new Uri(url.EndsWith('/') ? url : url + "/");
        });
        services.AddScoped<ChatBotAdapter>();
        return services;
    }
}
