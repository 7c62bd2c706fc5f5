namespace Allabex.SMU.DomainObjects.Smev3
{
	#region Using Directives

	using System;

	#endregion

	/// <summary> Список доступных окружений для адаптера </summary>
	[Serializable]
	public enum Smev3EnvType
	{
		/// <summary> Тестовый контур </summary>
		Test = 1,

		/// <summary> Продуктивный контур </summary>
		Prod = 2
	}
}
