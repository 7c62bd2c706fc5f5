namespace Allabex.SMEV.Service2.SmevWorkers.Smev3;

/// <summary>
/// A worker that talks to the SMEV 3 service.
/// </summary>
public interface ISmev3Worker : IWorker
{
}
