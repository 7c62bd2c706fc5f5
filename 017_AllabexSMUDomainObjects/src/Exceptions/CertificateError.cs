/*
 * GetCertificate uses NotFound when no certificate is found, and NotValid when the current time is
 * outside its validity period.
 */
namespace Allabex.SMU.DomainObjects.Exceptions
{
	using System;
	using System.Security.Cryptography.X509Certificates;

	[Serializable]
	public enum CertificateError
	{
		NotFound = 0,

		NotValid = 1
	}
}
