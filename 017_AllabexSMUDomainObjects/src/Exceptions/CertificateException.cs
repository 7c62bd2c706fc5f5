/*
 * An exception that carries a CertificateError and the certificate concerned, with a Russian
 * message chosen by the error.
 */
namespace Allabex.SMU.DomainObjects.Exceptions
{
	using System;
	using System.Security.Cryptography.X509Certificates;

	/// <summary>
	/// Ошибка сертификата КИС: не найден (без сертификата) или недействителен (с сертификатом).
	/// </summary>
	[Serializable]
	public class CertificateException : Exception
	{
		public CertificateError Error { get; }

		public X509Certificate2 Certificate { get; }

		public CertificateException(CertificateError error, X509Certificate2 certificate)
			: base(GetMessage(error, certificate))
		{
			Error = error;
			Certificate = certificate;
		}

		private static string GetMessage(CertificateError error, X509Certificate2 certificate)
		{
			switch (error)
			{
				case CertificateError.NotFound:
					return "Не найден или не указан сертификат.";
				case CertificateError.NotValid:
					// The validity dates come from the certificate; a null certificate leaves both
					// dates blank in the message instead of throwing.
					return $"Истек срок действия сертификата (с {certificate?.NotBefore} по {certificate?.NotAfter}).";
				// Any other CertificateError value gets the generic message.
				default:
					return "Ошибка сертификата.";
			}
		}
	}
}
