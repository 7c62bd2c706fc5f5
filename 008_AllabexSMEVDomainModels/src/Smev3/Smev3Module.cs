/*
 * An Autofac module that wires up the SMEV 3 layer. It registers each adapter type as a named
 * ISmev3Adapter under its object code, plus a GetSmev3Adapter factory that resolves adapters by
 * that name. It also registers the transport types and a GetSmev3Transport factory that builds a
 * Smev3Transport for given ConnectionSettings. Delegates for certificate lookup and certificate
 * selection are registered as well. The useUI flag given to the constructor decides whether
 * selection shows a dialog on the main thread or returns null.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Autofac;
using Allabex.DbClient;
using Allabex.SMEV.DomainModels.Smev3.Adapter;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.EGRIP;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.EGRUL;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.IDERN;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.INN;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.NDFL3;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.ZADORG;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.ZPVIPEGR;
using Allabex.SMEV.DomainModels.Smev3.Adapter.ALLABEX;
using Allabex.SMEV.DomainModels.Smev3.Adapter.MSTR;
using Allabex.SMEV.DomainModels.Smev3.Adapter.MVD;
using Allabex.SMEV.DomainModels.Smev3.Adapter.PFR;
using Allabex.SMEV.DomainModels.Smev3.Adapter.ROSTELEKOM;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;
using Allabex.SMEV.DomainModels.Smev3.Adapter.ZAGS;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.DomainObjects.Tools;

namespace Allabex.SMEV.DomainModels.Smev3
{
    public class Smev3Module : Module
    {
        /// <summary>
        /// Read only by SelectCertificateUI, when the delegate is invoked rather than when the
        /// module loads.
        /// </summary>
        private readonly bool m_useUI;

        public Smev3Module(bool useUI)
        {
            m_useUI = useUI;
        }
        protected override void Load(ContainerBuilder builder)
        {
            RegisterAdapters(builder);

            // In Autofac the context passed to a registration lambda is temporary, so a resolved
            // IComponentContext is captured instead. That keeps the factory usable after this
            // lambda returns.
            builder.Register(c =>
            {
                var context = c.Resolve<IComponentContext>();
                // An object code with no named registration makes ResolveNamed throw
                // ComponentNotRegisteredException when the factory is called.
                return new GetSmev3Adapter(objCode => context.ResolveNamed<ISmev3Adapter>(objCode));
            });

            builder.RegisterType<Smev3TransportAdapter>();

            builder.RegisterType<Smev3Transport>();
            builder.RegisterType<Smev3TransportWS>();
            builder.RegisterType<Smev3TransportProxy>();


            builder.RegisterType<Smev3AdapterDeps>();

            builder.RegisterType<GetEditOutcome>()
                .AsSelf();

            builder.Register(c =>
            {
                var context = c.Resolve<IComponentContext>();
                // The TypedParameter fills the Smev3Transport constructor parameter of type
                // ConnectionSettings with the caller's settings, and the container supplies the
                // rest.
                return new GetSmev3Transport(connectionSettings =>
                    context.Resolve<Smev3Transport>(new TypedParameter(typeof(ConnectionSettings), connectionSettings)));
            });

            // Registers the method groups as delegate instances, so consumers take the delegate
            // types as dependencies and not this module.
            builder.Register<GetCertificateAsyncDelegate>(context => GetCertificateAsync);
            builder.Register<SelectCertificateUIDelegate>(context => SelectCertificateUI);
        }

        private static void RegisterAdapters(ContainerBuilder builder)
        {
            // Keys must be unique, because a duplicate key makes the collection initializer throw
            // ArgumentException during Load. Values may repeat: FnsZpvipegrAdapter is registered
            // under two codes.
            var objCodeToAdapter = new Dictionary<string, Type>
            {
                // { "EGRN_STATEMENT_REQ", typeof(EgrnAdapter_v1_2_2) }, // not in the build: its EGRN 1.2.2 payload types are in no part
                { "FNS_EGRIP_REQ", typeof(VipIPAdapter) },
                { "FNS_EGRUL_REQ", typeof(VipULAdapter) },
                { "FNS_ZPVIPEGRIP_REQ", typeof(FnsZpvipegrAdapter) },
                { "FNS_ZPVIPEGRUL_REQ", typeof(FnsZpvipegrAdapter) },
                { "FNS_NDFL3", typeof(Ndfl3Adapter) },
                { "MsuFnsInnGr", typeof(InnGroupAdapter) },
                { "MsuFnsInnFl", typeof(InnSingularAdapter) },
                { "FnsGetDebts", typeof(ZadorgAdapter) },
                { "FNS_IDERN_REQ", typeof(IdErnAdapter) },
                { "MVD_LIVING_PLACE_REG_REQ", typeof(MvdGismuExportLivingPlaceRegistrationAdapter) },
                { "MVD_STAYING_PLACE_REG_REQ", typeof(MvdGismuExportStayingPlaceRegistrationAdapter) },
                { "MVD_PASS_FULL_BY_PERS_DOC", typeof(MvdGismuEsflPassportFullByPersonDocAdapter) },
                { "ZAGS_BRAKRASTINF_REQ", typeof(ZagsBrakRastInfAdapter) },
                { "ZAGS_BRAKZAKINF_REQ", typeof(ZagsBrakZakInfAdapter) },
                { "ZAGS_FATALINF_REQ", typeof(ZagsFatalInfAdapter) },
                { "ZAGS_NALZAPAKT_REQ", typeof(ZagsNalZapAktAdapter) },
                { "ZAGS_PARENTINF_REQ", typeof(ZagsParentInfAdapter) },
                { "ZAGS_PERNAMEINF_REQ", typeof(ZagsPerNameInfAdapter) },
                { "ZAGS_ROGDINF_REQ", typeof(ZagsRogdInfAdapter) },
                { "SMEV_PFR_BAP", typeof(BapAdapter) },
                { "SMEV_PFR_SNILS_AD", typeof(ExtractSnilsByAdditionalDataAdapter) },
                { "STOVE_HEATING_3_RESP", typeof(StoveHeatingAdapter) },
                { "ISSUANCE_DOCS_3_RESP", typeof(IssuanceDocumentsAdapter) },
                { "SOCIAL_CONTRACT_RESP", typeof(SocialCommercialContractsAdapter) },
                { "EXTRACT_PROP_REG_RESP", typeof(ExtractPropertyRegisterAdapter) },
            };

            foreach (var adapter in objCodeToAdapter)
            {
                // Each type is registered under its code as a name, so it is only reachable
                // through ResolveNamed, as used by the GetSmev3Adapter factory.
                builder.RegisterType(adapter.Value).Named<ISmev3Adapter>(adapter.Key);
            }
        }

        private static async Task<X509Certificate2> GetCertificateAsync(string certificateNumber, StoreLocation storeLocation)
        {
            // Runs the certificate store search on a thread-pool thread, so the caller's thread is
            // not blocked while it searches.
            return await Task.Run(() => CertificateTools.GetCertificate(certificateNumber, storeLocation));
        }

        private X509Certificate2 SelectCertificateUI()
        {
            // When UI is disabled this returns default, which is null for a class, and no dialog
            // is shown.
            return m_useUI ? SelectCertificateUISync() : default;
        }

        private static X509Certificate2 SelectCertificateUISync()
        {
            X509Certificate2 certificate = null;
            // Send runs the dialog synchronously on the main thread and blocks the caller until it
            // returns. The closure writes the chosen certificate into the local variable.
            Core.Multithreading.SynchronizationContexts.MainThreadSynchronizationContext.Send(_ =>
            {
                certificate = CertificateTools.SelectCertificate(StoreLocation.CurrentUser, "Выберите сертификат", "Пожалуйста, выберите сертификат электронной подписи");
            }, null);
            return certificate;
        }
    }
}
