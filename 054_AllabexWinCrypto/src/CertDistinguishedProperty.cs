namespace Allabex.WinCrypto {
	/// <summary>Represents distinguished certificate properties (Subject or Issuer).</summary>
	/// <remarks>
	/// <para>Values correspond to well known distinguished properties of the certificate: 
	/// <see cref="CertDistinguishedProperty.Subject"/> and <see cref="CertDistinguishedProperty.Issuer"/>.</para></remarks>
		public enum CertDistinguishedProperty {
		/// <summary>The Subject certificate name corresponds to the X500 distinguished name property (Subject): 
		/// who the certificate was issued to.</summary>
			Subject = 0,
		/// <summary>The Issuer certificate name corresponds to the X500 distinguished name property (Issuer):
		/// who the certificate was issued by.</summary>
			Issuer = 1
		}
}
