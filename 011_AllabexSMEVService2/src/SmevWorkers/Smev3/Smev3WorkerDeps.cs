/*
 * Bundles an SMEV 3 worker's services: three go to the DbWorkerDeps base record, and two settings
 * providers, the transport getter and the helper are added on top.
 */
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.Platform;
using Allabex.SMEV.Utils;
using Allabex.SMEV.WS.Smev3;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3;

/// <summary>
/// As a positional record, two instances are equal only when every dependency is equal.
/// </summary>
public record Smev3WorkerDeps(
    SmevServicePath SmevServicePath,
    SessionLoggerFactory SessionLoggerFactory,
    KsDbClientFactory DbClientFactory,
    ModelProvider<SmevSettingsModel> SmevSettingsModelProvider,
    ModelProvider<SettingsModel> SettingsModelProvider,
    GetSmev3Transport GetSmev3Transport,
    Smev3Helper Smev3Helper
) : DbWorkerDeps(SmevServicePath, SessionLoggerFactory, DbClientFactory);
