/*
 * Maps an XML element to the format object that handles it. The static constructor fills a
 * dictionary whose keys are predicates on an element and whose values are format types. GetFormat
 * tests the predicates in the dictionary's enumeration order and builds an instance of the first
 * type whose predicate accepts the element, returning null if none does.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Soap;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EGOV.ExcerptFromTheHouseholdBook;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Advertising.v3_1_3;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Apartment;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Equeue;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.GetData;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Advertising.v3_1_3.Statement;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Advertising.v3_1_3.Agreement;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.PFR;

namespace Allabex.SMU.DomainObjects.XmlFormatManager
{
    public static class XmlFormatManager
    {
        /// <summary>
        /// The keys are delegates, which compare equal when built from the same static method.
        /// Registering the same predicate twice therefore makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private static readonly Dictionary<Func<XmlElement, bool>, Type> XmlFormats;

        static XmlFormatManager()
        {
            XmlFormats = new Dictionary<Func<XmlElement, bool>, Type>();
            
            // Soap
            Register<SoapXmlFormat>(SoapXmlFormat.IsSoap);

            // Smev3Content
            Register<Efthb_v1_0_0_XmlFormat>(Efthb_v1_0_0_XmlFormat.IsEfthb_v1_0_0);

            Register<HubAdvertising_v3_1_3_XmlFormat>(HubAdvertising_v3_1_3_XmlFormat.IsHubAdvertising_v3_1_3);
            Register<HubApartment_v3_1_2_XmlFormat>(HubApartment_v3_1_2_XmlFormat.IsHubApartment_v3_1_2);
            Register<HubGetData_v3_1_1_XmlFormat>(HubGetData_v3_1_1_XmlFormat.IsHubGetData_v3_1_1);
            Register<HubEqueue_v3_1_0_XmlFormat>(HubEqueue_v3_1_0_XmlFormat.IsHubEqueue_v3_1_0);
            Register<HubAdvertising_v3_1_3_Statement_XmlFormat>(HubAdvertising_v3_1_3_Statement_XmlFormat.IsHubAdvertising_v3_1_3_Statement);
            Register<HubAdvertising_v3_1_3_Agreement_XmlFormat>(HubAdvertising_v3_1_3_Agreement_XmlFormat.IsHubAdvertising_v3_1_3_Agreement);

            Register<SnilsByAdditionalData_v1_0_1_XmlFormat>(SnilsByAdditionalData_v1_0_1_XmlFormat.IsSnilsByAdditionalData_v1_0_1);
        }

        /// <summary>
        /// Register is public, so formats can also be added after the static constructor has run. A
        /// type can only be returned by GetFormat once it has been registered.
        /// </summary>
        public static void Register<TFormat>(Func<XmlElement, bool> func)
            where TFormat : XmlFormat.XmlFormat
        {
            XmlFormats.Add(func, typeof(TFormat));
        }

        public static IXmlFormat GetFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            // The first matching predicate wins, so if two predicates accepted the same element,
            // the result would depend on enumeration order.
            foreach (var pair in XmlFormats)
            {
                if (pair.Key.Invoke(element))
                {
                    return CreateXmlFormat(pair.Value, documentProcessing, parentFormat, element);
                }
            }
            // An element that no predicate accepts yields null rather than an exception, so
            // callers must check the result.
            return null;
        }

        private static IXmlFormat CreateXmlFormat(Type formatType, XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
        {
            // Activator needs a public constructor taking these three arguments, as each format
            // class shown here declares. A registered type without one throws
            // MissingMethodException here rather than at Register.
            var isXmlFormat = Activator.CreateInstance(formatType, documentProcessing, parentFormat, element);
            return (IXmlFormat) isXmlFormat;
        }
    }
}
