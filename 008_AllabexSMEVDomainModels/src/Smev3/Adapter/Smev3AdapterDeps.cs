/*
 * Gathers everything a SMEV 3 adapter needs into one holder of readonly fields, so callers pass a
 * single object instead of ten arguments. It holds the transport proxy, two certificate delegates,
 * three model providers, an edit-outcome factory, and three Func factories for XML file, XSL
 * transformer and XML verification objects. The constructor stores each argument as given, and the
 * fields cannot be reassigned afterwards.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.EOD.Core.Models.Files;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainModels.Tasks;
using Allabex.SMEV.DomainModels.Tools;
using System;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter;

public class Smev3AdapterDeps
{
    public readonly Smev3TransportProxy TransportProxy;
    public readonly GetCertificateAsyncDelegate GetCertificateAsync;
    public readonly SelectCertificateUIDelegate SelectCertificateUI;
    public readonly ModelProvider<Smev3AdapterModel> Smev3AdapterModelProvider;
    public readonly ModelProvider<SmevSettingsModel> SmevSettingsModelProvider;
    public readonly ModelProvider<TasksModuleModel> TasksModuleModelProvider;
    public readonly GetEditOutcomeFactory GetEditOutcomeFactory;
    /// <summary>
    /// These three are delegates rather than instances, so a consumer obtains an object by invoking
    /// the factory at the point of use rather than sharing one created when this holder was built.
    /// </summary>
    public readonly Func<EodFileXml> FileFactory;
    public readonly Func<XslTransformerHelper> XslTransformerHelperFactory;
    public readonly Func<XmlVerify> XmlVerifyFactory;

    public Smev3AdapterDeps(Smev3TransportProxy transportProxy, GetCertificateAsyncDelegate getCertificateAsync, SelectCertificateUIDelegate selectCertificateUI,
        ModelProvider<Smev3AdapterModel> smev3AdapterModelProvider, ModelProvider<SmevSettingsModel> smevSettingsModelProvider, ModelProvider<TasksModuleModel> tasksModuleModelProvider,
        GetEditOutcomeFactory getEditOutcomeFactory, Func<EodFileXml> fileFactory, Func<XslTransformerHelper> xslTransformerHelperFactory, Func<XmlVerify> xmlVerifyFactory)
    {
        // Assignment order differs from parameter order, which has no effect because every field
        // is set independently from its own argument.
        FileFactory = fileFactory;
        TransportProxy = transportProxy;
        GetCertificateAsync = getCertificateAsync;
        SelectCertificateUI = selectCertificateUI;
        Smev3AdapterModelProvider = smev3AdapterModelProvider;
        SmevSettingsModelProvider = smevSettingsModelProvider;
        TasksModuleModelProvider = tasksModuleModelProvider;
        GetEditOutcomeFactory = getEditOutcomeFactory;
        XslTransformerHelperFactory = xslTransformerHelperFactory;
        XmlVerifyFactory = xmlVerifyFactory;
    }
}
