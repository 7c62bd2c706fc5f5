using System;

namespace Allabex.Core.MonoViews.UI
{
	internal enum LoginVisualMode
	{
		Splash = 0,
		Compact = 1,
		Detailed = 2,
	}

	/// <summary>
	/// Bit flags; a validation run may combine several checks.
	/// </summary>
	[Flags]
	internal enum ValidationSettings
	{
		None = 0,

		/// <summary> Проверять имя входа. </summary>
		CheckUserName = 0x0001,

		/// <summary> Проверять пароль. </summary>
		CheckPassword = 0x0002,

		/// <summary> Проверять адрес сервера. </summary>
		CheckServerAddress = 0x0004,

		/// <summary> Проверять имя базы данных. </summary>
		CheckDbName = 0x0008,

		/// <summary> Формировать адрес приложения. </summary>
		BuildAppServerUrlAddress = 0x0010,

		/// <summary> Формировать адрес прокси. </summary>
		BuildProxyUrlAddress = 0x0020,

		/// <summary> Формировать адрес сервера кэша. </summary>
		BuildCacheServerUrlAddress = 0x0040,

		/// <summary> Все проверки и формирования адресов. </summary>
		All = CheckUserName | CheckPassword | CheckServerAddress | CheckDbName | BuildAppServerUrlAddress | BuildProxyUrlAddress |
			  BuildCacheServerUrlAddress,

		/// <summary>
		/// Every check and address build except the user name and password checks, for example when
		/// credentials are not entered by hand.
		/// </summary>
		ExceptUserNameAndPassword = All & ~(CheckUserName | CheckPassword)
	}
}
