namespace Allabex.WebNext.TaskScheduler.Enums
{
	/// <summary>
	/// Операции по изменению триггеров
	/// </summary>
	public enum TriggerOperation
	{
		/// <summary>
		/// Создание
		/// </summary>
		Create = 0,
		/// <summary>
		/// Изменение
		/// </summary>
		Update = 1,
		/// <summary>
		/// Удаление
		/// </summary>
		Delete = 2
	}
}
