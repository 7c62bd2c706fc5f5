namespace Allabex.SMU.DomainObjects.Web
{
	#region using directives

	using System;

	#endregion

	/// <summary> Тип ответа </summary>
	[Serializable]
	public enum ResponseType
	{
		/// <summary> Строковый тип данных </summary>
		String = 0,

		/// <summary> Обьект </summary>
		Data = 1
	}
}
