/*
 * Copies update settings between a PlatformConfigSection and an AppUpdate control in both
 * directions. LoadConfigurationFrom applies only keys that HasKey reports as present, so anything
 * the section leaves out keeps the control's current value. SaveConfigurationTo writes the
 * control's state back, and writes proxy settings only when the caller asks for it. The update
 * mode moves between its two enum types by member name; the data source moves as a plain integer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Configuration;
using Allabex.Core.MonoViews;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.WCF.Common;
using Allabex.Core.Utils;
using System.IO;
using Allabex.Core.Configuration.Update;
using Allabex.ApplicationUpdate.Mono.Scheduler;


namespace Allabex.Core.MonoViews.Utils
{
	public static class AppUpdateMixin
	{
		/// <summary>
		/// Most nullable values are applied only when they hold a value, so a partial section
		/// changes just the settings it actually holds.
		/// </summary>
		public static void LoadConfigurationFrom(this AppUpdate applicationUpdateControl, PlatformConfigSection currentConfig)
		{
			if (currentConfig.HasKey("UseProxy"))
					applicationUpdateControl.UpdateServer.UseProxy = currentConfig.UseProxy;

			// This reads the flag after the optional overwrite above, so a UseProxy value already
			// on the control counts even when the key is absent. The proxy is replaced only when
			// UseDefaultProxy is present: true gives the default web proxy, and false builds one
			// from ProxyServer with ProxyLogin and ProxyPassword.
			if (applicationUpdateControl.UpdateServer.UseProxy) {
				if (currentConfig.HasKey("UseDefaultProxy")) {
					applicationUpdateControl.UpdateServer.Proxy = currentConfig.UseDefaultProxy ?
						new ProxyConnectionParams() { UseDefaultWebProxy = true, BypassProxyOnLocal = false}
						: new ProxyConnectionParams(currentConfig.ProxyServer) { UseDefaultWebProxy = false, BypassProxyOnLocal = false, Login = currentConfig.ProxyLogin, Password = currentConfig.ProxyPassword};
				}
			}

			if (currentConfig.HasKey("UpdateMode")) {
				var updateMode = currentConfig.UpdateMode;
				// The config enum is converted to UpdateMode2 through its name, so both enums need
				// a member with that name; otherwise Enum.Parse throws ArgumentException.
				if(updateMode.HasValue)	
					applicationUpdateControl.Mode = (Allabex.ApplicationUpdate.Mono.UpdateMode2)Enum.Parse(typeof(Allabex.ApplicationUpdate.Mono.UpdateMode2), updateMode.Value.ToString());
			}
			if (currentConfig.HasKey("UpdateSelectVersionEnabled")) {
				var showSelectButton = currentConfig.UpdateSelectVersionEnabled;
				if(showSelectButton.HasValue)
					applicationUpdateControl.ShowSelectVersionDialog = showSelectButton.Value;
			}
			if (currentConfig.HasKey("UpdateDataSource")) {
				var updateDataSource = currentConfig.UpdateDataSource;
				// The stored integer is cast straight to UpdateSourceType, the reverse of the
				// Int32 cast in SaveConfigurationTo.
				if(updateDataSource.HasValue)
					applicationUpdateControl.UpdateSourceType = (Allabex.ApplicationUpdate.Mono.UpdateSourceType)updateDataSource.Value;
			}
			
			if (currentConfig.HasKey("UpdateRunAsEnabled")) {
				var useDifferentUser = currentConfig.UpdateRunAsEnabled;
				if(useDifferentUser.HasValue)
					applicationUpdateControl.Credentials.Enabled = useDifferentUser.Value;
			}
			if (currentConfig.HasKey("UpdateRunAsUserName"))
				applicationUpdateControl.Credentials.UserName = currentConfig.UpdateRunAsUserName;
			if (currentConfig.HasKey("UpdateRunAsUserPassword"))
				applicationUpdateControl.Credentials.UserPassword = currentConfig.UpdateRunAsUserPassword;

			// A schedule is created only for ConnectAndSchedule with the EveryTime type. It is an
			// IntervalSchedule built from UpdateScheduleTime, or from that value's default when it
			// has none; Repeatedly leaves the current schedule untouched.
			if (currentConfig.HasKey("UpdateMode") && currentConfig.HasKey("UpdateScheduleType"))
				if (currentConfig.UpdateMode == UpdateMode.ConnectAndSchedule)
					switch (currentConfig.UpdateScheduleType) {
						case UpdateScheduleType.Repeatedly:
							break;
						case UpdateScheduleType.EveryTime:
							if (currentConfig.HasKey("UpdateScheduleTime"))
								applicationUpdateControl.Schedule = new IntervalSchedule(currentConfig.UpdateScheduleTime.GetValueOrDefault());
							break;
					}
			// An empty or null address is ignored rather than clearing the existing one.
			if (currentConfig.HasKey("UpdateServerAddress"))
				if (!String.IsNullOrEmpty(currentConfig.UpdateServerAddress))
					if (applicationUpdateControl.UpdateServer != null)
						applicationUpdateControl.UpdateServer.Address = new UriBuilder(currentConfig.UpdateServerAddress);

			if (currentConfig.HasKey("UpdateServerTimeout"))
				if (applicationUpdateControl.UpdateServer != null) {
					var timeout = currentConfig.UpdateServerTimeout;
					if(timeout.HasValue)
						applicationUpdateControl.UpdateServer.Timeout = timeout.Value;
				}

			if (currentConfig.HasKey("UpdateFileServerCatalog")) {
				var folderPath = currentConfig.UpdateFileServerCatalog;
				if (!String.IsNullOrEmpty(folderPath))
					applicationUpdateControl.FileServer = new DirectoryInfo(folderPath);
			}
		}

		/// <summary>
		/// Proxy, server address and timeout are written only when UpdateServer is set; the
		/// remaining settings are written every time.
		/// </summary>
		public static void SaveConfigurationTo(this AppUpdate applicationUpdateControl, PlatformConfigSection currentConfig, Boolean overrideProxySettings)
		{
			if (applicationUpdateControl.UpdateServer != null) {
				if (overrideProxySettings) {
					currentConfig.UseProxy = applicationUpdateControl.UpdateServer.UseProxy;
					if (applicationUpdateControl.UpdateServer.Proxy != null) {
						currentConfig.UseDefaultProxy = applicationUpdateControl.UpdateServer.Proxy.UseDefaultWebProxy;
						// Login and password come from the proxy address and go into their own
						// keys, while ProxyServer gets the address passed through
						// GetUriWithoutUserNameAndPassword.
						currentConfig.ProxyLogin = applicationUpdateControl.UpdateServer.Proxy.Address.UserName;
						currentConfig.ProxyPassword = applicationUpdateControl.UpdateServer.Proxy.Address.Password;
						currentConfig.ProxyServer = UriHelper.GetUriWithoutUserNameAndPassword(applicationUpdateControl.UpdateServer.Proxy.Address);
					}
				}
				currentConfig.UpdateServerAddress = UriHelper.GetUriWithoutUserNameAndPassword(applicationUpdateControl.UpdateServer.Address);
				currentConfig.UpdateServerTimeout = applicationUpdateControl.UpdateServer.Timeout;
			}

			// This mirrors the load path: the UpdateMode2 value is mapped back to UpdateMode by
			// member name.
			currentConfig.UpdateMode = (UpdateMode)Enum.Parse(typeof(UpdateMode), applicationUpdateControl.Mode.ToString());
			currentConfig.UpdateSelectVersionEnabled = applicationUpdateControl.ShowSelectVersionDialog;
			currentConfig.UpdateDataSource = (Int32)applicationUpdateControl.UpdateSourceType;
			if (applicationUpdateControl.Credentials != null) {
				currentConfig.UpdateRunAsEnabled = applicationUpdateControl.Credentials.Enabled;
				currentConfig.UpdateRunAsUserName = applicationUpdateControl.Credentials.UserName;
				currentConfig.UpdateRunAsUserPassword = applicationUpdateControl.Credentials.UserPassword;
			}
			// DailySchedule maps to Repeatedly and IntervalSchedule to EveryTime; any other
			// schedule, null included, is saved as Time.
			currentConfig.UpdateScheduleType = applicationUpdateControl.Schedule is DailySchedule ? UpdateScheduleType.Repeatedly :
												applicationUpdateControl.Schedule is IntervalSchedule ? UpdateScheduleType.EveryTime : UpdateScheduleType.Time;
			// Time and days come from the first task only. With no schedule or no tasks, the
			// section keeps its earlier UpdateScheduleTime and UpdateScheduleDays, and a first
			// task that is not a DailyTask stores 127 as the days value.
			if (applicationUpdateControl.Schedule != null && applicationUpdateControl.Schedule.Tasks.Any()) {
				currentConfig.UpdateScheduleTime = applicationUpdateControl.Schedule.Tasks.First().Time;
				var dailyTask = applicationUpdateControl.Schedule.Tasks.First() as DailyTask;
				currentConfig.UpdateScheduleDays = (dailyTask == null ? 127 : (Int32)dailyTask.Days);
			}
			currentConfig.UpdateFileServerCatalog = applicationUpdateControl.FileServer == null ? null : applicationUpdateControl.FileServer.FullName;
		}
	}
}
