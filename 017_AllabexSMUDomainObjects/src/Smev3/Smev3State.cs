namespace Allabex.SMU.DomainObjects.Smev3
{
	#region Using Directives

	using System;

	#endregion

	/// <summary> Состояния адаптера в СМЭВ 3</summary>
	[Serializable]
	public enum Smev3State
	{
		/// <summary> В БД не передавались </summary>
		Nothing = 1,

		/// <summary> Передаются в БД для обработки </summary>
		ToProcessing = 2,

		/// <summary> Обработка в БД </summary>
		InProcessing = 3,

		/// <summary> Закончена обработка в БД </summary>
		ProcessingCompleted = 4,

		/// <summary> Ошибка </summary>
		Error = 5
	}
}
