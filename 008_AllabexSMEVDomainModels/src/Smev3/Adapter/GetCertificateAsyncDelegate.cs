using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
    /// <summary>
    /// Делегат получения сертификата асинхронно
    /// </summary>
    /// <param name="certificateNumber">Номер сертификата</param>
    /// <param name="storeLocation">Расположение хранилища</param>
    /// <returns>Задача получения сертификата</returns>
    public delegate Task<X509Certificate2> GetCertificateAsyncDelegate(string certificateNumber, StoreLocation storeLocation);
}
