/*
 * Exposes the same HTTP chatbot client registration as a static startup hook that, unlike the
 * extension method, returns nothing.
 */
using Allabex.WebNext.ChatBot.Extender;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.ChatbotCore
{
	public class ChatbotStartup
	{
		public static void ConfigureServices(IServiceCollection services, IConfiguration configuration)
		{
			ChatBotExtender.AddHttpChatBotServiceClient(services, configuration);
		}
	}
}
