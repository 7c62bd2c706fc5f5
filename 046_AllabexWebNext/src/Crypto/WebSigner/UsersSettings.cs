using System;
using System.Data.Common;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.Crypto.WebSigner
{
	/// <summary>
	/// Чтение настроек объектов (dbo.get_val) через адаптер настроек и прокси домена.
	/// </summary>
	public static class UsersSettings
	{
		/// <summary>
		/// Значение настройки на подключении аргументов. Arguments команды: [0] - id пользователя
		/// (null - общее значение), [1] - true, чтобы читать без лицензии.
		/// </summary>
		public static async Task<string> GetObjPropValueAsync(SettingsAdapter settingsAdapter, IDomainProxy domainProxy, CommandArguments arguments, string objCode, string propCode, CancellationToken cancellationToken = default)
		{
			var user = arguments.Arguments is { Length: > 0 } && arguments.Arguments[0] is int id ? id : -1;
			if (arguments.Arguments is { Length: > 1 } && arguments.Arguments[1] is true)
				arguments.DisableLicensing();
			return await domainProxy.ExecuteAsync(
				() => settingsAdapter.GetValueAsync(arguments, objCode, propCode, user, cancellationToken),
				cancellationToken).ConfigureAwait(false);
		}
	}
}
