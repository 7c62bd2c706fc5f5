/*
 * Contract for a worker: a string Id and a parameterless Work method that returns nothing.
 */
namespace Allabex.SMEV.Service.Workers
{
	public interface IWorker
	{
		string Id { get; }
		void Work();
	}
}
