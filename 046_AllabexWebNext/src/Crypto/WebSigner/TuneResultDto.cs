using System;

namespace Allabex.WebNext.Crypto.WebSigner
{
	/// <summary>
	/// Ответ сервера браузерному подписанту в обмене шагами подписания: данные, шаг подписанта,
	/// который должен их обработать, и действие контроллера, которому вернуть результат.
	/// </summary>
	[Serializable]
	public class TuneResultDto
	{
		public object Data;

		/// <summary>
		/// Шаг браузерного подписанта (например "SignSimple" - подписать данные).
		/// </summary>
		public string Module;

		/// <summary>
		/// Действие контроллера, которому подписант передает результат шага.
		/// </summary>
		public string Method;

		/// <summary>
		/// Контроллер, которому подписант передает результат шага.
		/// </summary>
		public string Controller;
	}
}
