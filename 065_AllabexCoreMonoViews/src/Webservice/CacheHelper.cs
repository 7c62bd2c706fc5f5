using System;
using System.ComponentModel;
using Allabex.Core.Configuration;

namespace Allabex.Webservice.Lib
{
	/// <summary>
	/// Состояние клиентского кэша по настройкам приложения (у настольного клиента; сборка
	/// Allabex.Webservice.Lib собирается только для net10.0).
	/// </summary>
	public static class CacheHelper
	{
		/// <summary>
		/// Кэширование включено и выбрано место хранения кэша.
		/// </summary>
		public static bool CachingEnabled
		{
			get
			{
				var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
				return config.IsCaching && config.CacheStorageType > CacheStorageType.None;
			}
		}

		/// <summary>
		/// Описание кэша для отчётов: место хранения (и сервер кэша) или "нет".
		/// </summary>
		public static string CacheInfo
		{
			get
			{
				if (!CachingEnabled)
					return "нет";
				var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
				var member = typeof(CacheStorageType).GetField(config.CacheStorageType.ToString());
				var description = member == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(member, typeof(DescriptionAttribute));
				var info = description == null ? config.CacheStorageType.ToString() : description.Description;
				return config.CacheStorageType == CacheStorageType.WebService ? string.Format("{0} ({1})", info, config.CacheServer) : info;
			}
		}
	}
}
