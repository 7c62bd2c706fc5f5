/*
 * Encrypts and decrypts document streams with a password, using a separate info stream next to
 * input and output.
 */
using System.IO;

internal interface IDocumentEncryptor
{
	[AbstractMarker(true)]
	void Encrypt(Stream input, Stream output, Stream info, string password);

	[AbstractMarker(true)]
	void Decrypt(Stream input, Stream output, Stream info, string password);
}
