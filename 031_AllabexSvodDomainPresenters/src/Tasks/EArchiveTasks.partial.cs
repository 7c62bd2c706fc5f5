using System;
using System.Linq;
using Allabex.Core.AddinManager;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	static public partial class EArchiveTasks
	{
		/// <summary>
		/// The transfer of the documents to the electronic archive by their status, in the background handler of the
		/// scheduled task: without an active archive extension there is no archive to send to, which ends the task with a
		/// message. Which reports a status sends and how their cards are made are shown in no part, so the transfer
		/// itself refuses.
		/// </summary>
		static private TaskState SendDocumentInEArc(IBackgroundHandler bgHandler, RemoteMessagingSettings settings)
		{
			var eaDataSource = PlatformAddinManager.GetActiveExtensions<IEcardsExtension>().FirstOrDefault()?.GetDataSource();
			if (eaDataSource == null)
			{
				return new TaskState
				{
					ResultText = "Модуль \"Электронный архив\" не подключен или не может быть использован текущим пользователем...",
					ResultType = TaskResultType.Success
				};
			}
			throw new NotSupportedException("Which reports are sent to the electronic archive by their status and how their cards are made is shown in no part.");
		}
	}
}
