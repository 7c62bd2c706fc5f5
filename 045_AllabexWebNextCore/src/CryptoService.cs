using System;
using System.Security.Cryptography.X509Certificates;
using Allabex.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core
{
	/// <summary>
	/// Сервис для работы с клиентскими сертификатами
	/// </summary>
	public static class CryptoService
	{
		/// <summary>
		/// Получить серийный номер клиентского сертификата из контекста
		/// </summary>
		/// <param name="context">Контекст</param>
		/// <param name="logger">Логгер</param>
		/// <returns>Серийный номер</returns>
		public static string SerialNumber(HttpContext context, ILogger logger)
		{
			X509Certificate2 cert;

			// Reading the client certificate can throw; a failure is logged and handled like an
			// absent certificate, so the method never throws from here.
			try
			{
				cert = context.Connection.ClientCertificate;
			}
			catch (Exception e)
			{
				cert = null;
				logger.LogWarning(e, "Ошибка получения сертификата из контекста");
			}

			// Every path returns a non-null string; the empty string stands for no usable serial
			// number.
			if (cert != null)
			{
				var number = cert.Subject.Length > 0 ? string.Empty : cert.SerialNumber ?? string.Empty;
				return number;
			}
			
			return string.Empty;
		}
	}
}
