namespace Allabex.SMU.DomainObjects.Smev3
{
	#region Using Directives

	using System;
	using System.Xml.Serialization;

	#endregion

	/// <summary> Тип кода отказа </summary>
	[Serializable]
	public enum Smev3RejectCode
	{
		/// <summary> Отказ в доступе </summary>
		[XmlEnum("ACCESS_DENIED")]
		ACCESS_DENIED = 0,

		/// <summary> Нет данных </summary>
		[XmlEnum("NO_DATA")]
		NO_DATA = 1,

		/// <summary> Неизвестный вид запроса </summary>
		[XmlEnum("UNKNOWN_REQUEST_DESCRIPTION")]
		UNKNOWN_REQUEST_DESCRIPTION = 2,

		/// <summary> Системная ошибка </summary>
		[XmlEnum("FAILURE")]
		FAILURE = 3
	}
}
