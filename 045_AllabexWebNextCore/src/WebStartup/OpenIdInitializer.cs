using System;
using Allabex.WebNext.Core.Extensions;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Core.WebStartup
{
	/// <summary>
	/// Класс - для инициализации аутентификации
	/// </summary>
	public class OpenIdInitializer
	{
		/// <summary>
		/// Supplied once through the constructor and read when the authentication service is set
		/// up.
		/// </summary>
		private readonly IConfiguration m_configuration;

		/// <summary>
		/// .c-tor
		/// </summary>
		/// <param name="configuration"></param>
		public OpenIdInitializer(IConfiguration configuration)
		{
			m_configuration = configuration;
		}

		private OpenIdConnectOptions OpenIdConnectOptions { get; set; }

		/// <summary>
		/// Добавление аутентификации и авторизации
		/// </summary>
		/// <param name="services">Коллекция сервисов</param>
		public virtual void AddAuthenticationAndAuthorization(IServiceCollection services)
		{
			//Настройка аутентификации
			OpenIdConnectOptions = services.AddAuthenticationService(m_configuration);
		}
		
		/// <summary>
		/// Включение аутентификации и авторизации
		/// </summary>
		/// <param name="app">Экземпляр приложения</param>
		[Obsolete("replace TryAddAuth with: app.UseAuthentication(); app.UseAuthorization(); in Program.cs")]
		public bool TryAddAuth(WebApplication app)
		{
			// Authentication and authorization middleware are added only when
			// AddAuthenticationAndAuthorization ran first and produced options with a non-empty
			// Authority.
			if (OpenIdConnectOptions is { Authority: { Length: > 0 } })
			{
				app.UseAuthentication();
				app.UseAuthorization();
				// The return value tells the caller whether the middleware was added.
				return true;
			}
			return false;
		}
	}
}
