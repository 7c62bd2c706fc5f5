using Allabex.IdentityModel;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.Platform;
using Allabex.SMEV.Service2.XmlFormatManager;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    /// <inheritdoc cref="DbWorkerDeps"/>
    /// <param name="SmevServicePath"><see cref="DbWorkerDeps.SmevServicePath"/></param>
    /// <param name="SessionLoggerFactory"><see cref="DbWorkerDeps.SessionLoggerFactory"/></param>
    /// <param name="DbClientFactory"><see cref="DbWorkerDeps.DbClientFactory"/></param>
    /// <param name="FormatManager"><see cref="XmlFormatMgr"/></param>
    /// <param name="GetSmev3Transport"><see cref="KsDbClientFactory.GetSmev3Transport"/></param>
    public record InputMessageProcessingWorkerDeps(
        SmevServicePath SmevServicePath,
        SessionLoggerFactory SessionLoggerFactory,
        KsDbClientFactory DbClientFactory,
        XmlFormatMgr FormatManager,
        GetSmev3Transport GetSmev3Transport) : DbWorkerDeps(SmevServicePath, SessionLoggerFactory, DbClientFactory);
}
