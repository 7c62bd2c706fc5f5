namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Результат выполнения сохранения файлов обновления
	/// </summary>
	public enum UploadResultCode
	{
		/// <summary>
		/// Нет
		/// </summary>
		Disabled,

		/// <summary>
		/// Ошибка
		/// </summary>
		Error,

		/// <summary>
		/// Нет подключения к серверу
		/// </summary>
		NoConnection,

		/// <summary>
		/// Отменена пользователем
		/// </summary>
		Cancelled,

		/// <summary>
		/// Успешно обновлены
		/// </summary>
		OK,

		/// <summary>
		/// Нет новых файлов для загрузки
		/// </summary>
		NoFiles
	}
}
