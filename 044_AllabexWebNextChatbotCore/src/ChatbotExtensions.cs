/*
 * Adds the HTTP chatbot service client to a dependency injection container and returns the same
 * collection, so registration calls can be chained.
 */
using Allabex.WebNext.ChatBot.Extender;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.ChatbotCore
{
	public static class ChatbotExtensions
	{
		public static IServiceCollection AddChatbot(this IServiceCollection services, IConfiguration configuration)
		{
			ChatBotExtender.AddHttpChatBotServiceClient(services, configuration);
			return services;
		}
	}
}
