using Allabex.WCF.Services;
using System;
using System.Net.Security;
using System.Reflection;
using System.ServiceModel;

namespace Allabex.WCF.UploadService
{
    /// <summary>
    /// Sessions are not allowed, so every call stands alone and carries its own method name and
    /// parameters. ProtectionLevel.None means the contract does not ask for message signing or
    /// encryption.
    /// </summary>
    [ServiceContract(Namespace = "http://upload.example",
        SessionMode = SessionMode.NotAllowed,
        Name = "IUploadService",
        ProtectionLevel = ProtectionLevel.None)]
    public interface IUploadService : IServiceConnection //где IUploadService - нейминг для привязки в файле web.config,  IServiceConnection - контракт
    {
        /// <summary>
        /// Выполняет метод по его имени и параметрам, полученным в методе <see cref="Allabex.WCF.Services.ServiceConstants.ConnectMethodName"/>.
        /// </summary>
        /// <remarks>
        /// Все параметры метода упакованы в виде массива байтов <paramref name="methodParams"/>.
        /// Для получения параметров воспользуйтесь методом расширения <see cref="Allabex.WCF.Services.MethodBase.GetParams()"/>.
        /// Возвращаемое значение также будет передаваться как массив байтов.
        /// Необходимо самостоятельно его десериализовать, например, с помощью метода <see cref="Allabex.WCF.Services.ParamsExtensions.GetParamFromBytes"/>.
        /// </remarks>
        /// <param name="methodName">Имя метода.</param>
        /// <param name="methodParams">Данные с упакованными в них параметрами метода.</param>
        /// <returns>Возвращает данные.</returns>
        [OperationContract]
        byte[] ExecuteMethod(string methodName, byte[] methodParams);

    }

    /// <summary>
    /// Values are used by position: FileSystem is 0 and is also the default chosen in settings, so
    /// reordering the members changes stored and serialized meanings.
    /// </summary>
    [Serializable]
    public enum StorageType
    {
        /// <summary>
        /// Documents are kept in the folder given by UploadsDir.
        /// </summary>
        FileSystem,
        /// <summary>
        /// Documents are kept in the database reached through ConnectionString.
        /// </summary>
        Database,
        /// <summary>
        /// Documents are sent on to the service at ServiceUrl.
        /// </summary>
        UploadService
    }
}
