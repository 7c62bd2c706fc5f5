/*
 * X.509 certificate view exposing version, serial number, validity window, subject, public key
 * info, extensions in full or by OID, key usage flags, encoding and signature. Validity is offered
 * both as boolean tests and as void checks, now or at a given time, and Verify takes a public key.
 */
using System;

internal interface IX509Certificate : IClassifiedCollection
{
	int GetVersion();

	LargeInteger GetSerialNumber();

	DateTime GetNotBefore();

	DateTime GetNotAfter();

	DistinguishedName GetSubject();

	PublicKeyInfo GetSubjectPublicKeyInfo();

	CertificateExtension[] GetExtensions();

	CertificateExtension[] GetExtensions(string oid);

	bool[] GetKeyUsage();

	bool IsValidNow();

	bool IsValid(DateTime time);

	void CheckValidity();

	void CheckValidity(DateTime time);

	byte[] GetEncoded();

	void Verify(PublicKey key);

	byte[] GetSignature();
}
