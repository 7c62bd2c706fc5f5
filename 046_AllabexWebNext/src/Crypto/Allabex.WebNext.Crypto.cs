/*
 * Returns the serial number of the TLS client certificate on the current connection. It returns an
 * empty string when there is no certificate, when it cannot be read, or when its subject is empty.
 * Read failures are logged as warnings instead of being thrown.
 */
using System;
using Allabex.Core.WebNext;
using Microsoft.AspNetCore.Http;
using Allabex.Core.DomainModels.Signature;
using Allabex.Core.DomainObjects;
using Allabex.Security.Signing;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.WebNext.Crypto
{
	// Класс сервиса криптографии
	public static class CryptoService
	{
		/// <summary>
		/// Функция для получения данных по сертификату
		/// </summary>
		/// <param name="context">Контекст HTTP запроса</param>
		/// <param name="logger"></param>
		public static string SerialNumber(HttpContext context, ILogger logger)
		{
			System.Security.Cryptography.X509Certificates.X509Certificate2 cert;
			try
			{
				cert = context.Connection.ClientCertificate;
			}
			catch (Exception e)
			{
				cert = null;
				logger.LogWarning(e, "Ошибка получения сертификата из контекста");
			}
			if (cert != null)
			{
				// Never returns null, because a null serial also becomes an empty string.
				return cert.Subject.Length > 0 ? cert.SerialNumber ?? string.Empty : string.Empty;
			}
			return string.Empty;
		}
	}
}
