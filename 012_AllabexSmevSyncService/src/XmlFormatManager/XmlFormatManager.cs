/*
 * Maps an XML element to the format type that handles it and creates an instance of that type. A
 * static table pairs each check function with a format type, and the static constructor fills it
 * before any member runs. GetFormatType passes the element to each check in turn and returns the
 * type of the first one that accepts it. GetFormat then builds that type through reflection,
 * passing the document processing object, the parent format and the element. No match gives null,
 * not an exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EGOV.ExcerptFromTheHouseholdBook;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Elk.Order;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Equeue;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Advertising.v3_1_3;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Apartment;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Equeue;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.GetData;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Lk.Equeue;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Lk.Order.Event;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.FNS;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.StoveHeating;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.MKRF;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.MVD;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.PFR;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Soap;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager
{
    /// <summary>
    ///     Менеджер форматов XML
    /// </summary>
    public static class XmlFormatManager
    {
        #region Поля

        /// <summary>
        ///     Зарегистрированные обработчики форматов
        /// </summary>
        private static readonly Dictionary<Func<XmlElement, bool>, Type> XmlFormats;

        #endregion

        #region Конструкторы

        /// <summary>
        ///     Конструктор
        /// </summary>
        static XmlFormatManager()
        {
            // Keys are delegates, so two keys are equal when they wrap the same method on the same
            // target. The same static check method can therefore be registered only once, even
            // with a different format type.
            XmlFormats = new Dictionary<Func<XmlElement, bool>, Type>();

            // Регистрация обработчиков форматов

            Register<SoapXmlFormat>(SoapXmlFormat.IsSoap);

            // Each registration pairs a format type with its own static check method. To add a
            // format, add a type that derives from XmlFormat.XmlFormat and register it here with
            // its check.
            Register<Efthb_v1_0_0_XmlFormat>(Efthb_v1_0_0_XmlFormat.IsEfthb_v1_0_0);

            // These checks sit in the same table as all the others, and only the first accepting
            // check is used. Two checks that accept the same element compete, and only one of
            // their formats is ever chosen.
            Register<HubAdvertising_v3_1_3_XmlFormat>(HubAdvertising_v3_1_3_XmlFormat.IsHubAdvertising_v3_1_3);
            Register<HubApartment_v3_1_2_XmlFormat>(HubApartment_v3_1_2_XmlFormat.IsHubApartment_v3_1_2);
            Register<HubGetData_v3_1_1_XmlFormat>(HubGetData_v3_1_1_XmlFormat.IsHubGetData_v3_1_1);
            Register<HubEqueue_v3_1_0_XmlFormat>(HubEqueue_v3_1_0_XmlFormat.IsHubEqueue_v3_1_0);
            
            Register<EpguEqueue_XmlFormat>(EpguEqueue_XmlFormat.IsEpguEqueue_v3_1_0);
            Register<StoveHeating_XmlFormat>(StoveHeating_XmlFormat.IsStoveHeating);
            
            Register<MKRFLicInfo_v1_0_1_XmlFormat>(MKRFLicInfo_v1_0_1_XmlFormat.IsMKRFLicInfo_v1_0_1);

            Register<BapForPeriod_v1_0_1_XmlFormat>(BapForPeriod_v1_0_1_XmlFormat.IsBapForPeriod_v1_0_1);
            Register<BenefitsCareForPeriod_v1_0_1_XmlFormat>(BenefitsCareForPeriod_v1_0_1_XmlFormat.IsBenefitsCareForPeriod_v1_0_1);
            Register<BenefitsForPeriod_v1_0_1_XmlFormat>(BenefitsForPeriod_v1_0_1_XmlFormat.IsBenefitsForPeriod_v1_0_1);
            Register<BenefitsOnDate_v1_0_1_XmlFormat>(BenefitsOnDate_v1_0_1_XmlFormat.IsBenefitsOnDate_v1_0_1);
            Register<PensionsForPeriod_v1_0_1_XmlFormat>(PensionsForPeriod_v1_0_1_XmlFormat.IsPensionsForPeriod_v1_0_1);
            Register<PensionsOnDate_v1_0_1_XmlFormat>(PensionsOnDate_v1_0_1_XmlFormat.IsPensionsOnDate_v1_0_1);
            Register<SnilsByData_v1_1_2_XmlFormat>(SnilsByData_v1_1_2_XmlFormat.IsSnilsByData_v1_1_2);
            Register<SnilsByAdditionalData_v1_0_1_XmlFormat>(SnilsByAdditionalData_v1_0_1_XmlFormat.IsSnilsByAdditionalData_v1_0_1);

            // As everywhere in the table, each check must be a different method, or the Add in
            // Register fails while the class initialises.
            Register<FNSInnGroup_v4_0_1_XmlFormat>(FNSInnGroup_v4_0_1_XmlFormat.IsFNSInnGroup_v4_0_1);
            Register<FNSInnSingular_v4_0_1_XmlFormat>(FNSInnSingular_v4_0_1_XmlFormat.IsFNSInnSingular_v4_0_1);
            Register<FNSZadorg_v4_0_4_XmlFormat>(FNSZadorg_v4_0_4_XmlFormat.IsFNSZadorg_v4_0_4);
            Register<NDFL3_v4_0_5_XmlFormat>(NDFL3_v4_0_5_XmlFormat.IsNDFL3_v4_0_5);
            Register<VipIP_XmlFormat>(VipIP_XmlFormat.IsVipIP);
            Register<VipUL_XmlFormat>(VipUL_XmlFormat.IsVipUL);
            Register<Ndfl3Doh_v4_0_0_XmlFormat>(Ndfl3Doh_v4_0_0_XmlFormat.IsNdfl3Doh_v4_0_0);

            Register<LkOrderEvent_v3_1_0_XmlFormat>(LkOrderEvent_v3_1_0_XmlFormat.IsLkOrderEvent_v3_1_0);
            Register<LkEqueue_v3_1_0_XmlFormat>(LkEqueue_v3_1_0_XmlFormat.IsLkEqueue_v3_1_0);
            Register<ElkOrder_XmlFormat>(ElkOrder_XmlFormat.IsElkOrder);


            Register<EgrnStatement_v1_1_2_XmlFormat>(EgrnStatement_v1_1_2_XmlFormat.IsEgrnStatement_v1_1_2);

            Register<ZagsInform_v4_0_4_XmlFormat>(ZagsInform_v4_0_4_XmlFormat.IsZagsInform_v4_0_4);
            Register<ZagsBrakRastInf_v4_0_0_XmlFormat>(ZagsBrakRastInf_v4_0_0_XmlFormat.IsZagsBrakRastInf_v4_0_0);
            Register<ZagsBrakZakInf_v4_0_0_XmlFormat>(ZagsBrakZakInf_v4_0_0_XmlFormat.IsZagsBrakZakInf_v4_0_0);
            Register<ZagsFatalInf_v4_0_1_XmlFormat>(ZagsFatalInf_v4_0_1_XmlFormat.IsZagsFatalInf_v4_0_1);
            Register<ZagsNalZapAkt_v4_0_0_XmlFormat>(ZagsNalZapAkt_v4_0_0_XmlFormat.IsZagsNalZapAkt_v4_0_0);
            Register<ZagsParentInf_v4_0_0_XmlFormat>(ZagsParentInf_v4_0_0_XmlFormat.IsZagsParentInf_v4_0_0);
            Register<ZagsPerNameInf_v4_0_0_XmlFormat>(ZagsPerNameInf_v4_0_0_XmlFormat.IsZagsPerNameInf_v4_0_0);
            Register<ZagsRogdInf_v4_0_1_XmlFormat>(ZagsRogdInf_v4_0_1_XmlFormat.IsZagsRogdInf_v4_0_1);

            // This is the last registration. Once the constructor finishes, the table holds
            // exactly the pairs listed above, plus any added later through the public Register
            // method.
            Register<MvdGuvmPassportDossier_XmlFormat>(MvdGuvmPassportDossier_XmlFormat.IsMvdGuvmPassportDossier);
            Register<MvdGuvmPassportValidity_XmlFormat>(MvdGuvmPassportValidity_XmlFormat.IsMvdGuvmPassportValidity);
        }

        #endregion

        #region Методы

        /// <summary>
        ///     Регистрация формата XML документа
        /// </summary>
        /// <typeparam name="TFormat">Тип формата XML документа</typeparam>
        /// <param name="func">Функция проверки формата</param>
        public static void Register<TFormat>(Func<XmlElement, bool> func)
            where TFormat : XmlFormat.XmlFormat
        {
            // Dictionary.Add throws ArgumentException for a key that is already present. Inside
            // the static constructor, that becomes a TypeInitializationException, and every later
            // use of the class fails.
            XmlFormats.Add(func, typeof(TFormat));
        }

        /// <summary>
        ///     Получить и запустить формат XML документа
        /// </summary>
        /// <param name="documentProcessing">Обработчик документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">Корневой элемент</param>
        /// <returns>Обработчик документа</returns>
        public static IXmlFormat GetFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
        {
            // Type lookup and instance creation are separate steps. A null element therefore
            // throws ArgumentNullException from GetFormatType before any object is created.
            var formatType = GetFormatType(element);

            // Null means no registered check accepted the element. Callers must test for it,
            // because no exception reports an unknown format.
            return formatType == null
                ? null
                : CreateXmlFormat(formatType, documentProcessing, parentFormat, element);
        }

        /// <summary>
        ///     Получить тип формата XML документа
        /// </summary>
        /// <param name="element">Код корневого XML элемента</param>
        /// <returns>Тип формата XML документа</returns>
        public static Type GetFormatType(XmlElement element)
        {
            // Checks receive the element directly. Rejecting null here means no check has to guard
            // against it.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // The loop follows the dictionary's own enumeration order. It stops at the first check
            // that returns true, so a check that accepts too broadly can hide formats whose checks
            // would also match.
            foreach (var xmlFormatFunc in XmlFormats)
            {
                var func = xmlFormatFunc.Key;
                var format = xmlFormatFunc.Value;

                // Every check is called with the same element until one returns true. An exception
                // thrown by a check ends the search and reaches the caller.
                if (func.Invoke(element))
                {
                    // Only the type is returned here. Creating the object is left to
                    // CreateXmlFormat, so callers that need only the type do no reflection work.
                    return format;
                }
            }

            // Reached when the table is empty or every check returned false for this element.
            return null;
        }

        /// <summary>
        ///     Создать формат XML документа
        /// </summary>
        /// <param name="formatType">Тип формата XML</param>
        /// <param name="documentProcessing">Обработчик документа</param>
        /// <param name="parentFormat">Родительский формат</param>
        /// <param name="element">Корневой элемент</param>
        /// <returns>Формат XML документа</returns>
        private static IXmlFormat CreateXmlFormat(Type formatType, XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
        {
            // Activator.CreateInstance looks for a public constructor that takes these three
            // arguments. A format type without one throws MissingMethodException, and an exception
            // thrown inside the constructor arrives wrapped in TargetInvocationException.
            return (IXmlFormat)Activator.CreateInstance(formatType, documentProcessing, parentFormat, element);
        }

        #endregion
    }
}
