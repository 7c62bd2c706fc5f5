using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;

namespace Allabex.WorkScheduler.Recurrences
{
	/// <summary>
	/// Checks permission before processing work, using the given connection.
	/// </summary>
	public interface IWorkSchedulerHelper
	{
		/// <summary>
		/// Проверяет разрешение на выполнение задач по обработке.
		/// </summary>
		/// <param name="connectionSettings">Параметры соединения.</param>
		/// <param name="cancellationToken">Извещение об отмене операции.</param>
		Task CheckWorkPermitAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken);
	}
}
