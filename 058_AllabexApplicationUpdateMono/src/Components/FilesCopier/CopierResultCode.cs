namespace Allabex.ApplicationUpdate.Mono.Components.FilesCopier
{
	/// <summary>
	/// Код выполнения действия с файлами
	/// </summary>
	public enum CopierResultCode
	{
		/// <summary>
		/// Результат классификации файлов выполнен успешно.
		/// </summary>
		OK,

		/// <summary>
		/// Результат классификации файлов выполнен с ошибками.
		/// </summary>
		Error,

		/// <summary>
		/// Результат классификации файлов выполнен. Прервано пользователем.
		/// </summary>
		Cancelled,

		/// <summary>
		///  Результат классификации файлов выполнен. Прерван пользователем. Ожидает продолжения выполнения.
		/// </summary>
		Pause
	}
}
