namespace Allabex.SMU.DomainObjects.Smev3
{
	#region Using Directives

	using System;

	#endregion

	/// <summary> Тип входного пакета СМЭВ 3 </summary>
	[Serializable]
	public enum Smev3InputMessageType
	{
		/// <summary> Входящий запрос </summary>
		InputRequest = 3,

		/// <summary> Входящий ответ на запрос </summary>
		InputResponse = 4
	}
}
