/*
 * Chooses the XML format class for an element. A static dictionary maps predicate functions to
 * format types and is filled in the static constructor. GetFormatType returns the type of the
 * first entry, in the dictionary's enumeration, whose predicate accepts the element, or null if
 * none does. GetFormat then builds that type by reflection, passing the document processing,
 * parent format and element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Allabex.SMEV.Service.XmlFormatManager.XmlFormat;
using Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.FNS.EGRIP_EGRUL;
using Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.FNS.ZPVIPEGR;
using Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;
using Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Soap;
using Allabex.SMEV.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.SMEV.Service.XmlFormatManager
{
    /// <summary>
    /// Менеджер форматов XML.
    /// </summary>
    public static class XmlFormatManager
    {
        /// <summary>
        /// Keyed by delegate. Two delegates for the same static method compare equal, so each check
        /// method can be registered only once.
        /// </summary>
        private static readonly Dictionary<Func<XmlElement, bool>, Type> XmlFormats;

        static XmlFormatManager()
        {
            XmlFormats = new Dictionary<Func<XmlElement, bool>, Type>();

            // IsSoap accepts only an element named Envelope in one of three SOAP envelope
            // namespaces.
            Register<SoapXmlFormat>(SoapXmlFormat.IsSoap);
            Register<EgrnStatement_v1_1_2_XmlFormat>(EgrnStatement_v1_1_2_XmlFormat.IsEgrnStatement_v1_1_2);
            Register<EgripEgrulVip_XmlFormat>(EgripEgrulVip_XmlFormat.IsEgripEgrulVip);
            Register<EgripEgrulSv_XmlFormat>(EgripEgrulSv_XmlFormat.IsEgripEgrulSv);
            Register<FnsZpvipegr_XmlFormat>(FnsZpvipegr_XmlFormat.IsFnsZpvipegr);
        }

        /// <summary>
        /// Регистрация нового формата XML.
        /// </summary>
        /// <typeparam name="TFormat">Тип формата XML.</typeparam>
        /// <param name="func">Метод возвращающуй true при успешной проверке формата.</param>
        public static void Register<TFormat>(Func<XmlElement, bool> func) where TFormat : XmlFormat.XmlFormat
        {
            // Dictionary.Add throws ArgumentException when an equal delegate is already
            // registered.
            XmlFormats.Add(func, typeof(TFormat));
        }

        /// <summary>
        /// Получает формат XML.
        /// </summary>
        /// <param name="documentProcessing">Процесс обработки документа.</param>
        /// <param name="parentFormat">Родительский формат XML.</param>
        /// <param name="element">Узел XML.</param>
        public static IXmlFormat GetFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
        {
            var formatType     = GetFormatType(element);
            // A null result tells the caller to skip this element.
            if (formatType == null) return null;

            var xmlFormat      = CreateXmlFormat(formatType, documentProcessing, parentFormat, element);
            return xmlFormat;
        }

        /// <summary>
        /// Получает тип формата XML.
        /// </summary>
        /// <param name="element">Узел XML.</param>
        /// <returns>Тип формата.</returns>
        public static Type GetFormatType(XmlElement element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            
            foreach (var xmlFormat in XmlFormats)
            {
                if (xmlFormat.Key(element))
                    return xmlFormat.Value;
            }

            return null;
        }

        private static IXmlFormat CreateXmlFormat(Type formatType, XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
        {
            // Each registered type needs a public constructor taking document processing, parent
            // format and element; otherwise Activator throws. The XmlFormat base constructor adds
            // the new instance to the parent's ChildFormats, so creating it already changes the
            // parent.
            var format    = Activator.CreateInstance(formatType, documentProcessing, parentFormat, element);
            return (IXmlFormat) format;
        }
    }
}
