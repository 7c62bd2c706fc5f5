/*
 * Groups the dependencies of a SMEV 3 worker into a positional record. Every parameter except
 * FormatManager is forwarded to the Smev3WorkerDeps base, so FormatManager is available only on
 * this derived type.
 */
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.Platform;
using Allabex.SMEV.Service2.XmlFormatManager;
using Allabex.SMEV.Utils;
using Allabex.SMEV.WS.Smev3;
using Allabex.SMEV.DomainObjects.Data;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    /// <summary>
    /// Because it derives from Smev3WorkerDeps, an instance can be passed wherever base
    /// dependencies are expected, such as the GetStatusWorker constructor.
    /// </summary>
    public record GetSmev3WorkerDeps(
        SmevServicePath SmevServicePath,
        SessionLoggerFactory SessionLoggerFactory,
        KsDbClientFactory DbClientFactory,
        ModelProvider<SmevSettingsModel> SmevSettingsModelProvider,
        ModelProvider<SettingsModel> SettingsModelProvider,
        GetSmev3Transport GetSmev3Transport,
        XmlFormatMgr FormatManager,
        Smev3Helper Smev3Helper)
        : Smev3WorkerDeps(SmevServicePath, SessionLoggerFactory, DbClientFactory, SmevSettingsModelProvider, SettingsModelProvider, GetSmev3Transport, Smev3Helper);
}
