/*
 * Contract for a unit of work that carries a string id.
 */
namespace Allabex.Smev.Sync.Service.Workers
{
    public interface IWorker
    {
        string Id { get; }
        void Work();
    }
}
