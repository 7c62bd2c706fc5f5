/*
 * Two scheduled jobs that import calendar tasks from a remote service into the planner. Each job
 * reads its connection options through OptionsLoader for the task's DataSource. It builds an HTTP
 * Basic credential from the login and password and passes the work to
 * PlannerTasks.LoadTaskFromOctopusAsync. The DF job makes one planner call with empty identifiers.
 * The GA job first downloads an organisation list itself, then calls the planner once for each
 * organisation that has both identifiers.
 */
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.Serialization.Json;
using Allabex.Core.Serialization.Json.JavaScriptObjects;
using Allabex.Services.Common.Proxy;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	/// <summary>
	/// Registers the job under the key LoadTaskFromOctopusDf, with ScheduledTrigger as its only
	/// listed trigger type and ServerJobSettings as its settings type.
	/// </summary>
	[TaskScheduler("LoadTaskFromOctopusDf", "Импорт календаря бухгалтера ДФ", "Импорт календаря бухгалтера ДФ", new[] { typeof(ScheduledTrigger) }, typeof(Core.DomainObjects.ServerJobSettings), true)]
	public class LoadTaskFromOctopusDfTask : SvodSchedulerTask<Core.DomainObjects.ServerJobSettings>
	{
		private readonly OptionsLoader m_optionsLoader;
		private readonly PlannerTasks m_plannerTasks;

		public LoadTaskFromOctopusDfTask(SvodSchedulerTaskDeps<Core.DomainObjects.ServerJobSettings> deps, OptionsLoader optionsLoader, PlannerTasks plannerTasks)
			: base(deps)
		{
			m_optionsLoader = optionsLoader;
			m_plannerTasks = plannerTasks;
		}

		public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
		{
			string[] namesOptions = {
					@"OCTOPUS_URL_DF",
					@"OCTOPUS_URL_APPROVE_DF",
					@"OCTOPUS_LOGIN",
					@"OCTOPUS_PASSWORD"
				};
			var options = await m_optionsLoader.GetOptionsAsync(DataSource, namesOptions).ConfigureAwait(false);

			// Each option has an empty-string default, so an unset URL or login reaches the
			// planner call as an empty string rather than null.
			var urlDf = options.GetString(@"OCTOPUS_URL_DF", @"");
			var urlApprove = options.GetString(@"OCTOPUS_URL_APPROVE_DF", @"");
			var login = options.GetString(@"OCTOPUS_LOGIN", @"");
			// The password default is null, and string concatenation treats null as empty, so a
			// missing password yields a credential of the form "login:".
			var password = options.GetPassword(@"OCTOPUS_PASSWORD", null);

			// This is Base64 of the UTF-8 bytes of "login:password", the HTTP Basic credential
			// without the "Basic " prefix. For login a and password b it is "YTpi".
			var encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(login + @":" + password));

			// The two identifier arguments are empty because this job makes a single call rather
			// than one per organisation as the GA job does.
			await m_plannerTasks.LoadTaskFromOctopusAsync(DataSource, urlDf, urlApprove, encoded, "DF", string.Empty, string.Empty, cancellationToken).ConfigureAwait(false);
		}
	}

	/// <summary>
	/// Registers the job under the key LoadTaskFromOctopusGa, with the same trigger and settings
	/// types as the DF job.
	/// </summary>
	[TaskScheduler("LoadTaskFromOctopusGa", "Импорт календаря бухгалтера Периметра", "Импорт календаря бухгалтера Периметра", new[] { typeof(ScheduledTrigger) }, typeof(Core.DomainObjects.ServerJobSettings), true)]
	public class LoadTaskFromOctopusGaTask : SvodSchedulerTask<Core.DomainObjects.ServerJobSettings>
	{
		private readonly OptionsLoader m_optionsLoader;
		private readonly ProxyProvider m_proxyProvider;
		private readonly PlannerTasks m_plannerTasks;

		public LoadTaskFromOctopusGaTask(SvodSchedulerTaskDeps<Core.DomainObjects.ServerJobSettings> deps, OptionsLoader optionsLoader, ProxyProvider proxyProvider, PlannerTasks plannerTasks)
			: base(deps)
		{
			m_optionsLoader = optionsLoader;
			m_proxyProvider = proxyProvider;
			m_plannerTasks = plannerTasks;
		}

		public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
		{
			string[] namesOptions = {
					@"OCTOPUS_URL_ORG",
					@"OCTOPUS_URL_GA",
					@"OCTOPUS_URL_APPROVE_GA",
					@"OCTOPUS_LOGIN",
					@"OCTOPUS_PASSWORD"
				};
			var options = await m_optionsLoader.GetOptionsAsync(DataSource, namesOptions).ConfigureAwait(false);

			var urlOrg = options.GetString(@"OCTOPUS_URL_ORG", @"");
			var urlGa = options.GetString(@"OCTOPUS_URL_GA", @"");
			var urlApprove = options.GetString(@"OCTOPUS_URL_APPROVE_GA", @"");

			var login = options.GetString(@"OCTOPUS_LOGIN", @"");
			var password = options.GetPassword(@"OCTOPUS_PASSWORD", null);

			var encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(login + @":" + password));

			// The organisation list is fetched directly here, through the configured proxy and
			// with the Basic header built above.
			var request = WebRequest.Create(urlOrg);
			// WebRequest.Timeout is in milliseconds, so 3,600,000 ms is one hour.
			request.Timeout = 3_600_000;
			request.Proxy = m_proxyProvider.DefineProxy();
			request.Headers.Add(HttpRequestHeader.Authorization, @"Basic " + encoded);

			using var response = NetUtils.GetResponse(request, true);
			await using var responseStream = NetUtils.GetResponseStream(response, true);
			using var streamReader = new StreamReader(responseStream);

			var data = await streamReader.ReadToEndAsync();
			// A reply equal to "Нет новых данных", compared ignoring case, means there is nothing
			// to import. The task state is marked completed and no JSON parsing is attempted.
			if (data.Equals(@"Нет новых данных", StringComparison.OrdinalIgnoreCase))
			{
				TaskSchedulerUtils.TaskCompleted(TaskState);
				return;
			}
			// Otherwise the body must be a JSON array. The foreach casts each element to
			// JavaScriptObject, so an element that is not an object throws.
			var js = JavaScriptDeserializer.DeserializeFromJson<JavaScriptArray>(data);

			foreach (JavaScriptObject jsObject in js)
			{
				// ORG_INN and ORG_UNK are read as strings into iks and unp. An organisation with
				// either value empty is skipped.
				var iks = ((JavaScriptString)jsObject.Dictionary[@"ORG_INN"]).SerializationStub;
				var unp = ((JavaScriptString)jsObject.Dictionary[@"ORG_UNK"]).SerializationStub;
				if (!(string.IsNullOrEmpty(iks) || string.IsNullOrEmpty(unp)))
				{
					// Organisations are processed one at a time, each call awaited before the
					// next, all with the same URLs and credential.
					await m_plannerTasks.LoadTaskFromOctopusAsync(DataSource, urlGa, urlApprove, encoded, "GA", iks, unp, cancellationToken).ConfigureAwait(false);
				}
			}
		}
	}
}
