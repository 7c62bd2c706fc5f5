namespace Allabex.SMU.DomainObjects.Data
{
	using System;

	/// <summary> Пользователь параметра </summary>
	[Serializable]
	public enum SettingsUser
	{
		/// <summary> Текущий пользователь </summary>
		CURRENT_USER = 0,
		/// <summary> Общие для всех настройки </summary>
		COMMON_TO_ALL = -1,
	}
}
