/*
 * Closes the generic Smev3Worker base over Smev3WorkerDeps, giving concrete SMEV 3 workers a
 * non-generic base class.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.Platform;
using Allabex.SMEV.Utils;
using Allabex.SMEV.WS.Smev3;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3;

public abstract class Smev3Worker : Smev3Worker<Smev3WorkerDeps>
{
    /// <summary>
    /// Only derived workers can call this, and both arguments pass unchanged to the base.
    /// </summary>
    protected Smev3Worker(Smev3WorkerDeps deps, Smev3WorkerContext context) :
        base(deps, context) { }
}
