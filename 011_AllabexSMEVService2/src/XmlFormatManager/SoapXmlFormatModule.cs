using Autofac;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.IssuanceDocuments;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.StoveHeating;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.EGRIP_EGRUL;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.IDERN;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.INN;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.NDFL3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.ZADORG;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.ZPVIPEGR;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MSTR;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MVD;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.PFR;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSTELEKOM;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Soap;

namespace Allabex.SMEV.Service2.XmlFormatManager
{
    /// <summary>
    /// The message format dispatch with the formats that are in the build: SOAP and the content
    /// formats (Kxf* handlers) whose message classes are built, in XmlFormatModule's order.
    /// XmlFormatModule registers the same dispatch with every content format; it replaces this
    /// module once all its handlers are in the build.
    /// </summary>
    public class SoapXmlFormatModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            var xmlFormats = new List<IKnownXmlFormat>
            {
                new KxfSoap(),
                new KxfStoveHeating(),
                new KxfIssuanceDocuments100(),
                new KxfIssuanceDocuments201(),
                new KxfSocialCommercialContracts100(),
                new KxfSocialCommercialContracts102(),
                new KxfExtractPropertyRegister(),
                new KxfEgripEgrulSv(),
                new KxfEgripEgrulVip(),
                new KxfFNSInnGroup_v4_0_1(),
                new KxfFNSInnSingular_v4_0_1(),
                new KxfNDFL3_v4_0_5(),
                new KxfFNSZadorg_v4_0_4(),
                new KxfFnsZpvipegr(),
                new KxfIdErn_v1_0_0(),
                new KxfMvdGismuEsflPassportFullByPersonDoc(),
                new KxfMvdGismuExportLivingPlaceReg(),
                new KxfMvdGismuExportStayingPlaceReg(),
                new KxfZagsBrakRastInf_v4_0_0(),
                new KxfZagsBrakZakInf_v4_0_0(),
                new KxfZagsFatalInf_v4_0_1(),
                new KxfZagsNalZapAkt_v4_0_0(),
                new KxfZagsParentInf_v4_0_0(),
                new KxfZagsPerNameInf_v4_0_0(),
                new KxfZagsRogdInf_v4_0_1(),
                new KxfBapForPeriod_v1_0_1(),
                new KxfBenefitsCareForPeriod_v1_0_1(),
                new KxfBenefitsForPeriod_v1_0_1(),
                new KxfBenefitsOnDate_v1_0_1(),
                new KxfPensionsForPeriod_v1_0_1(),
                new KxfPensionsOnDate_v1_0_1(),
            };
            foreach (var xmlFormat in xmlFormats)
            {
                builder.RegisterType(xmlFormat.XmlFormatType).AsSelf();
                builder.RegisterInstance(xmlFormat).As<IKnownXmlFormat>().PreserveExistingDefaults();
            }

            builder.Register(GetXmlFormatType);
            builder.Register(GetXmlFormat);

            builder.RegisterType<XmlFormatDeps>().AsSelf();
            builder.RegisterType<Smev3XmlFormatDeps>().AsSelf();
            builder.RegisterType<XmlFormatMgr>().AsSelf();
        }

        private static GetXmlFormat GetXmlFormat(IComponentContext c)
        {
            IComponentContext context = c.Resolve<IComponentContext>();

            IXmlFormat GetElementFormat(XmlProcessing.XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element)
            {
                var format = context.Resolve<GetXmlFormatType>()(element);
                if (format == null)
                    return null;

                return (IXmlFormat)context.Resolve(format,
                    new TypedParameter(typeof(XmlProcessing.XmlDocumentProcessing), documentProcessing),
                    new TypedParameter(typeof(IParentXmlFormat), parentFormat),
                    new TypedParameter(typeof(System.Xml.XmlElement), element));
            }

            return GetElementFormat;
        }

        private static GetXmlFormatType GetXmlFormatType(IComponentContext c)
        {
            IComponentContext context = c.Resolve<IComponentContext>();

            Type GetElementFormat(System.Xml.XmlElement element)
            {
                foreach (var format in context.Resolve<IEnumerable<IKnownXmlFormat>>())
                {
                    if (format.Check(element))
                        return format.XmlFormatType;
                }

                return null;
            }

            return GetElementFormat;
        }
    }
}
