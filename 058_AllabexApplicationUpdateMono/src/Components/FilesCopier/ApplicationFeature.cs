namespace Allabex.ApplicationUpdate.Mono.Components.FilesCopier
{
	/// <summary>
	/// Действие с файлами.
	/// </summary>
	public enum CopierOperation
	{
		/// <summary>
		/// Копирование файлов.
		/// </summary>
		Copy,

		/// <summary>
		/// Перемещение файлов.
		/// </summary>
		Move,

		/// <summary>
		/// Откат действия с файлами.
		/// </summary>
		Rollback
	}

	/// <summary>
	/// Особенности действия с файлами.
	/// </summary>
	public enum CopierOperationFeature
	{
		/// <summary>
		/// Обычный режим копирования.
		/// </summary>
		Normal,

		/// <summary>
		/// Режим копирования с перезаписью содержимого каталога входа.
		/// </summary>
		ClearDestination,

		/// <summary>
		/// Режим копирования только новых (более новых) файлов.
		/// </summary>
		OnlyNewer
	}
}
