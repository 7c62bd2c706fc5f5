using System;

namespace Allabex.ApplicationUpdate.Mono.Forms
{
	/// <summary>
	/// Форма отображения состояния обновления
	/// </summary>
	public delegate IUpdateForm CreateUpdateForm();

	/// <summary>
	/// Форма отображения состояния обновления
	/// </summary>
	public interface IUpdateForm
	{
		/// <summary>
		/// Результат выполнения обновления с ошибками
		/// </summary>
		UpdateResult UpdateResult { get; }
		
		/// <summary>
		/// Событие начала обновления
		/// </summary>
		event EventHandler<UpdateEventArgs> UpdateBegin;

		/// <summary>
		/// Событие завершения обновления
		/// </summary>
		event EventHandler<UpdateCompletedEventArgs> UpdateEnd;
		
		/// <summary>
		/// Событие перезапуска основного приложения
		/// </summary>
		event EventHandler RunReloader;
		
		/// <summary>
		/// Событие отображения хода выполнения загрузки файлов обновления
		/// </summary>
		event EventHandler<DownloadNotificationEventArgs> DownloadNotification;

        /// <summary>
		/// Настройка параметров обновления
		/// </summary>
		/// <param name="updateParams">Параметры обновления</param>
		void SetUpdateParams(UpdateParams updateParams);

		/// <summary>
		/// Запуск обновления
		/// </summary>
		void BeginUpdate();
	}
}
