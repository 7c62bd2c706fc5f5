/*
 * Keeps an AppSettings object in a static Profile under the key "APP" and exposes its
 * InitialDirectory as the default path. SetDefaultPath loads the current settings, or a new object
 * when none load, changes the folder and saves it back.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.DomainControllers;
using Allabex.Core.Personalization;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Logging;

namespace Allabex.Core.MonoViews.Utils
{
	public static class AppUtils
	{
		private static Profile<AppSettings> m_profile = new Profile<AppSettings>();

		public static string DefaultPath
		{
			get
			{
				AppSettings appProfile = LoadProfile();
				// Falls back to the MyDocuments special folder when there is no profile or no
				// folder is stored.
				var path = appProfile != null && appProfile.InitialDirectory != null ? appProfile.InitialDirectory : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
				return path;
			}
		}

		public static void SaveProfile(this AppSettings app)
		{
			try
			{
				// Any error while storing is swallowed, so callers such as SetDefaultPath never
				// learn that a save failed.
				m_profile.Add("APP", app);
			}
			catch { }
		}

		public static AppSettings LoadProfile()
		{
			try
			{
				return m_profile.Get("APP");
			}
			catch (Exception e)
			{
				// After a failed read is logged, the stored entry is removed, ignoring any error
				// from that, and null is returned; DefaultPath and SetDefaultPath treat null as no
				// profile.
				Loggers.Main.Error("Ошибка при получении профиля приложения [{0}].", e);
				try
				{
					m_profile.Remove("APP");
				}
				catch { }
				return null;
			}
		}

		public static string SetDefaultPath(String path)
		{
			AppSettings appProfile = LoadProfile() ?? new AppSettings();
			appProfile.InitialDirectory = path;
			AppUtils.SaveProfile(appProfile);
			return appProfile.InitialDirectory;
		}
	}
}
