using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using Allabex.Core;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.Multithreading;
using Allabex.DbClient;

namespace Allabex.Budget.Mono2.Addin
{
	/// <summary>
	/// Вход в клиент БКС: подключение к базе данных с учётной записью пользователя (роль сервера БД)
	/// и регистрация входа (dbo.register_login), которая говорит, кто этот пользователь в приложении.
	/// </summary>
	[KnownEntityID("LOGIN")]
	public class BudgetLoginModel : LoginModel
	{
		/// <summary>
		/// Cancellation is checked before each slow step, so a cancelled login returns false
		/// instead of throwing.
		/// </summary>
		protected override bool TryConnect(IBackgroundHandler bghandler)
		{
			if (bghandler.CancellationPending)
				return false;

			bghandler.ReportProgress(30, "Подключение к серверу");
			var settings = ApplicationContext.Current.ConnectionSettings;
			using (var connection = OpenConnection(settings))
			{
				if (bghandler.CancellationPending)
					return false;

				bghandler.ReportProgress(70, "Регистрация пользователя");
				using (var command = connection.CreateCommand())
				{
					command.CommandText = "select * from dbo.register_login(@cLocale)";
					var locale = command.CreateParameter();
					locale.ParameterName = "cLocale";
					locale.Value = CultureInfo.CurrentCulture.Name;
					command.Parameters.Add(locale);
					using (var reader = command.ExecuteReader())
					{
						if (!reader.Read())
							throw new InvalidOperationException("Пользователь не зарегистрирован в базе данных");
						settings.UserId = Convert.ToInt32(reader["id"]);
						settings.UserLink = Convert.ToInt32(reader["link"]);
						settings.UserType = (UserTypes)Convert.ToInt32(reader["user_type"]);
						settings.UserIsSysAdmin = reader["is_sys_admin"] is bool && (bool)reader["is_sys_admin"];
						settings.UserIsGeneralAdmin = reader["is_general_admin"] is bool && (bool)reader["is_general_admin"];
						settings.UserIsAdvanced = reader["is_advanced"] is bool && (bool)reader["is_advanced"];
						settings.DbVersion = reader["db_version"] as string;
						settings.PlatformVersion = reader["platform_version"] as string;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// The open connection to the server kind of the settings, as the user signs in to it (PostgreSQL through
		/// the data access, which signs in with the user name and password of the settings only).
		/// </summary>
		private static DbConnection OpenConnection(ConnectionSettings settings)
		{
			switch (settings.DataSourceType)
			{
				case DataSourceTypes.Postgre:
					return new NpgsqlDbAccess().GetOpenConnection(settings, default);
				case DataSourceTypes.SqlServer:
					var sql = new SqlConnectionStringBuilder
					{
						DataSource = settings.Server,
						InitialCatalog = settings.DataBase,
						IntegratedSecurity = settings.IsNtlm
					};
					if (!settings.IsNtlm)
					{
						sql.UserID = settings.UserName;
						sql.Password = settings.Password ?? string.Empty;
					}
					if (settings.ConnectionTimeout > 0)
						sql.ConnectTimeout = settings.ConnectionTimeout;
					var connection = new SqlConnection(sql.ConnectionString);
					connection.Open();
					return connection;
				default:
					throw new NotSupportedException(string.Format("Подключение к серверу {0} в клиенте не поддерживается.", settings.DataSourceType));
			}
		}
	}
}
