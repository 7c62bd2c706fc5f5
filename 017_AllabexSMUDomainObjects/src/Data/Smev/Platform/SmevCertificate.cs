/*
 * Pairs a certificate with an Autor string; Header keeps lists of these for signing.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	[Serializable]
	public class SmevCertificate
	{
		public string Autor;
		public X509Certificate2 Certificate;

		public SmevCertificate()
		{
		}
	}
}
