using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Делегат выбора интерфейса сертификата
    /// </summary>
    public delegate X509Certificate2 SelectCertificateUIDelegate();

}
