// Stands in for CryptoPro .NET's XmlDsigSmevTransform (the SMEV 3 normalising transform that the provider adds to
// System.Security.Cryptography.Xml on .NET Framework): 014's transform (linked into this project) under that name.
namespace System.Security.Cryptography.Xml
{
    public class XmlDsigSmevTransform : Allabex.SMEV.WS.Smev3.Crypto.XmlDsigSmevTransform
    {
    }
}
