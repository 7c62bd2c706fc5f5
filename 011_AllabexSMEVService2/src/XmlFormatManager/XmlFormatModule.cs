/*
 * Autofac module that wires up XML format detection. Each known format is registered twice: its
 * descriptor instance as IKnownXmlFormat, and its processing type so the container can build it.
 * GetXmlFormatType tests an element against the descriptors in registration order and returns the
 * first matching type. GetXmlFormat resolves that type into a new format object, passing the
 * document, parent and element as typed parameters. XmlFormatMgr receives both delegates.
 */
using Autofac;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.EGRIP_EGRUL;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.IDERN;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.INN;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.NDFL3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.ZADORG;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.FNS.ZPVIPEGR;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.IssuanceDocuments;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.StoveHeating;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MSTR;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.MVD;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.PFR;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSTELEKOM;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ZAGS;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Soap;

namespace Allabex.SMEV.Service2.XmlFormatManager
{
    public class XmlFormatModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            RegisterXmlFormats(builder);

            builder.Register(GetXmlFormatType);
            builder.Register(GetXmlFormat);

            // Format constructors receive these as ordinary dependencies, alongside the values
            // that GetXmlFormat passes per element.
            builder.RegisterType<XmlFormatDeps>().AsSelf();
            builder.RegisterType<Smev3XmlFormatDeps>().AsSelf();
            builder.RegisterType<XmlFormatMgr>().AsSelf();
        }

        private static GetXmlFormat GetXmlFormat(IComponentContext c)
        {
            // The context passed to a registration lambda may only be used during that call;
            // resolving IComponentContext gives one that the returned closure can keep using
            // later.
            IComponentContext context = c.Resolve<IComponentContext>();

            XmlFormat.IXmlFormat? GetElementFormat(XmlProcessing.XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element)
            {
                var getXmlFormatType = context.Resolve<GetXmlFormatType>();
                var format = getXmlFormatType(element);
                if (format == null)
                    return null;

                // TypedParameter matches constructor parameters by type, so other dependencies
                // still come from the container. Format types use the default per-dependency
                // lifetime, so each call builds a new object, and that object's constructor adds
                // it to the parent's ChildFormats.
                object elementFormat = context.Resolve(format,
                    new TypedParameter(typeof(XmlProcessing.XmlDocumentProcessing), documentProcessing),
                    new TypedParameter(typeof(IParentXmlFormat), parentFormat),
                    new TypedParameter(typeof(System.Xml.XmlElement), element)
                    );

                // A type given to the non-generic KnownXmlFormat constructor that does not
                // implement IXmlFormat would fail this cast; the generic base enforces it by
                // constraint.
                return (XmlFormat.IXmlFormat)elementFormat;
            }

            return GetElementFormat;
        }

        private static GetXmlFormatType GetXmlFormatType(IComponentContext c)
        {
            IComponentContext context = c.Resolve<IComponentContext>();

            Type? GetElementFormat(System.Xml.XmlElement element)
            {
                // Autofac returns the instances in registration order, which is the order
                // GetKnownXmlFormats builds, so the first descriptor whose Check passes wins. For
                // example, a root Envelope in the SOAP 1.1 namespace matches KxfSoap and yields
                // SoapXmlFormat.
                var xmlFormats = context.Resolve<IEnumerable<IKnownXmlFormat>>();

                foreach (var format in xmlFormats)
                {
                    if (format.Check(element))
                        return format.XmlFormatType;
                }

                // Null when no descriptor matches; XmlDocumentProcessing then skips the element.
                return null;
            }

            return GetElementFormat;
        }

        private static void RegisterXmlFormats(ContainerBuilder builder)
        {
            var xmlFormats = GetKnownXmlFormats();
            foreach (var xmlFormat in xmlFormats)
            {
                // AsSelf lets GetXmlFormat resolve the format by its concrete Type.
                builder.RegisterType(xmlFormat.XmlFormatType).AsSelf();
                // PreserveExistingDefaults keeps the first descriptor, KxfSoap, as the one a
                // single IKnownXmlFormat resolve returns; enumeration still yields every
                // descriptor.
                builder.RegisterInstance(xmlFormat).As<IKnownXmlFormat>().PreserveExistingDefaults();
            }
        }

        private static List<IKnownXmlFormat> GetKnownXmlFormats()
        {
            // KxfSoap is placed first, so it is checked before any content format.
            var list = new List<IKnownXmlFormat>
            {
                new KxfSoap()
            };


            // ALLABEX

            list.Add(new KxfStoveHeating());
            // Each version is a separate entry that claims only the elements its own constructor
            // adds; list order decides when two entries would match the same element.
            list.Add(new KxfIssuanceDocuments100());
            list.Add(new KxfIssuanceDocuments201());

            // MSTR

            list.Add(new KxfSocialCommercialContracts100());
            list.Add(new KxfSocialCommercialContracts102());

            // ROSTELEKOM

            list.Add(new KxfExtractPropertyRegister());

            // ROSREESTR

            list.Add(new KxfEgrnStatement_v1_1_2());
            list.Add(new KxfEgrnStatement_v1_2_2());

            // FNS
            list.Add(new KxfEgripEgrulSv());
            list.Add(new KxfEgripEgrulVip());

            list.Add(new KxfFNSInnGroup_v4_0_1());
            list.Add(new KxfFNSInnSingular_v4_0_1());

            list.Add(new KxfNDFL3_v4_0_5());

            list.Add(new KxfFNSZadorg_v4_0_4());

            list.Add(new KxfFnsZpvipegr());

            list.Add(new KxfIdErn_v1_0_0());

            // MVD

            list.Add(new KxfMvdGismuEsflPassportFullByPersonDoc());
            list.Add(new KxfMvdGismuExportLivingPlaceReg());
            list.Add(new KxfMvdGismuExportStayingPlaceReg());

            // ZAGS

            list.Add(new KxfZagsBrakRastInf_v4_0_0());
            list.Add(new KxfZagsBrakZakInf_v4_0_0());
            list.Add(new KxfZagsFatalInf_v4_0_1());
            list.Add(new KxfZagsNalZapAkt_v4_0_0());
            list.Add(new KxfZagsParentInf_v4_0_0());
            list.Add(new KxfZagsPerNameInf_v4_0_0());
            list.Add(new KxfZagsRogdInf_v4_0_1());


            // PFR
            list.Add(new KxfBapForPeriod_v1_0_1());
            list.Add(new KxfBenefitsCareForPeriod_v1_0_1());
            list.Add(new KxfBenefitsForPeriod_v1_0_1());
            list.Add(new KxfBenefitsOnDate_v1_0_1());
            list.Add(new KxfPensionsForPeriod_v1_0_1());
            list.Add(new KxfPensionsOnDate_v1_0_1());

            // KxfExtractSnilsByAdditionalData_v1_0_9 is not listed: its handler was written against
            // another generation of the 1.0.9 schema than the message classes.

            return list;
        }
    }
}
