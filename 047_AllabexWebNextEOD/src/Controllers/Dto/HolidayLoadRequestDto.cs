namespace Allabex.WebNext.EOD.Controllers.Dto
{
	/// <summary>
	/// DTO для запроса загузки праздничных дней.
	/// </summary>
	public class HolidayLoadRequestDto
	{
		/// <summary>
		/// Путь до файлов с датами.
		/// </summary>
		public string loadPath { get; set; }
	}
}
