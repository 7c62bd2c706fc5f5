using System;
using System.Xml;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Базовый элемент сообщения
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class MessagePrimaryContentBase
    {
        /// <summary>
        /// Версия СМЭВ
        /// </summary>
        public string Version;

        /// <summary>
        /// Получить ответ отмены запроса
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
            // The root carries a default namespace, so every child added later must use the same
            // namespace URI or it will serialize with its own xmlns declaration. Version selects
            // that URI, so it must be set before this call.
            xmlDocument.LoadXml(String.Format("<MessagePrimaryContent xmlns=\"{0}\"></MessagePrimaryContent>", Namespaces.Smev3BasicNameSpace(Version)));
            return xmlDocument;
        }
    }
}
