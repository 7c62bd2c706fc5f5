/*
 * Registers the update services with Autofac: one shared DbAccessProvider, a DbUpdateManager per
 * scope, and a factory delegate that turns a DataSourceTypes value into the BaseCommands keyed for
 * it (SqlCommands for Mssql, PgCommands for Postgres).
 */
using System;
using Autofac;
using Allabex.DbClient;
using Allabex.SetupSrv.DbUpdate.Lib.DbAccess;
using Allabex.SetupSrv.DbUpdate.Lib.Interfaces;
using Allabex.SetupSrv.DbUpdate.Lib.Services;

namespace Allabex.SetupSrv.DbUpdate.Lib.Autofac
{
	public class DbUpdateModule : Module
	{
		public DbUpdateModule()
		{
		}

		protected override void Load(ContainerBuilder builder)
		{
			builder.RegisterType<DbAccessProvider>()
				.SingleInstance();
			builder.RegisterType<DbUpdateManager>()
				.As<IDbUpdateManager>()
				.InstancePerLifetimeScope();
			builder.Register<Func<DataSourceTypes, IDbCommands>>(c =>
			{
				// The delegate can run long after registration returns, and the temporary c must
				// not be used at that point, so a lasting IComponentContext is captured here.
				var context = c.Resolve<IComponentContext>();
				return dst =>
				{
					return context.ResolveKeyed<BaseCommands>(dst);
				};
			});
			builder.RegisterType<SqlCommands>()
				.As<BaseCommands>()
				.Keyed<BaseCommands>(DataSourceTypes.Mssql)
				.InstancePerLifetimeScope();
			builder.RegisterType<PgCommands>()
				.As<BaseCommands>()
				.Keyed<BaseCommands>(DataSourceTypes.Postgres)
				.InstancePerLifetimeScope();
		}
	}
}
