using System;
using System.Xml;
using JetBrains.Annotations;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Описание элемента класса <see cref="SmevFault"/>
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class SmevFault : SmevFaultBase
    {
        /// <summary>
        /// Код ошибки
        /// </summary>
        public string Code;

        /// <summary>
        /// Описание ошибки
        /// </summary>
        public string Description;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public SmevFault()
        {
        }

        /// <summary>
        /// Конструктор приведения из xml
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="version"></param>
        public SmevFault(XmlDocument xmlDocument, string version)
        {
            Version = version;

            // Missing elements leave Code or Description null, and GetXml then omits them.
            Code = xmlDocument.GetElementValue<string>("Code", Namespaces.Smev3BasicNameSpace(Version));

            Description = xmlDocument.GetElementValue<string>("Description", Namespaces.Smev3BasicNameSpace(Version));
        }

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public override XmlDocument GetXml()
        {
            var xmlDocument = base.GetXml();

            // Only non-null fields are written, so the output keeps the same shape as what was
            // read.
            if (Code != null)
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Code", Namespaces.Smev3BasicNameSpace(Version), Code);
            }

            if (Description != null)
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Description", Namespaces.Smev3BasicNameSpace(Version), Description);
            }

            return xmlDocument;
        }
    }
}
