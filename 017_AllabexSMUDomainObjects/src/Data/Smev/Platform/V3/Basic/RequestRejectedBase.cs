using System;
using System.Xml;
using JetBrains.Annotations;
using Allabex.SMU.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Базовый класс запроса об отмене обработки запроса
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class RequestRejectedBase
    {
        /// <summary>
        /// Версия СМЭВ
        /// </summary>
        public string Version;

        /// <summary>
        /// Получение ответа на запрос об отмене обработки запроса
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public abstract AdapterOperationResult GetResponse(out string response);

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // The root is in the basic namespace, while RequestRejected adds its children in the
            // SMEV 3 namespace.
            xmlDocument.LoadXml(String.Format("<RequestRejected xmlns=\"{0}\"></RequestRejected>", Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
