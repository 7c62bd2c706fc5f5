/*
 * Reads one message from the SMEV 3 response queue, filtered by node id, and sends it through the
 * base SendMessage. If the status is Success and an id is read, the application is looked up by
 * that id. A normal answer then goes to the node's SMEV 2 adapter, while a rejection is saved on
 * the application. Any attachments are then fetched over FTP, uploaded and saved against the
 * application. Whatever happens, the finally block passes s to Ack, which sends an acknowledgement
 * only for GUID ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BytesRoad.Net.Ftp;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Utils;
using Allabex.SMU.DomainControllers.Smev.Smev2;
using Allabex.SMU.DomainModels.Models;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Data.Smev;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.DomainObjects.Utils;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.Smev.Sync.Service.V3
{
	public class GetResponseFromQueue : Smev3ThreadBase
	{
		public string NodeID { get; set; }
		public GetResponseFromQueue(Smev3Mode mode, string nodeID) : base(mode, "Чтение результата из очереди ответов СМЭВ 3")
		{
			NodeID = nodeID;
		}
		protected override void InternalProcess()
		{
			// Declared outside the try because the finally block reads it; until GetNum sets it,
			// Ack receives this initial value.
			string s = string.Empty;
			try
			{
				var filter = new SmevRequestHelper.MessageFilter
				{
					NodeID = NodeID
				};
				var message = SmevRequestHelper.PrepareGetResponseMessage(
					SmevVersions.SubVersion(SMEV_VERSION),
					null,
					filter,
					Mode);
				Log("Вызов операции GetResponse ...");
				var resultMessage = this.SendMessage(message);
				// No reply means nothing to process, but the finally block still runs Ack.
				if (resultMessage == null)
				{
					return;
				}
				var operationResult = resultMessage.GetStatus(out var description);
				Log(description);
				if (operationResult != AdapterOperationResult.Success)
				{
					return;
				}
				// Here Internal, not Success, means the ids were read; any other result is logged
				// and ends processing.
				operationResult = resultMessage.GetNum(out s, out description);
				if (operationResult != AdapterOperationResult.Internal)
				{
					Log(description);
					return;
				}
				// One model instance serves the lookup, the reject commands and the attachment
				// saves below.
				var comeModel = SimpleModelProvider.ResolveModel<ComeModel>(ApplicationContext.Current.MainDataSource);
				// s is the answer's own id (acknowledged below); its application is found by the request it answers.
				var ca = new CommandArguments(ApplicationContext.Current.ConnectionSettings) { Arguments = new[] { description } };
				var comeResult = DomainProxy.ExecuteCommand<DataResult>(comeModel.GetComeInfo, ca);
				// Only the first row of the first table is used; an empty result ends processing.
				if (comeResult.Data.Tables[0].Rows.Count == 0)
				{
					Log("Не удалось найти заявление с номером: " + s);
					return;
				}
				var link = DataSetUtils.GetCellValue(comeResult.Data, 0, 0, "LINK").To<int>();
				var nodeId = DataSetUtils.GetCellValue(comeResult.Data, 0, 0, "ENTITY_ID").ToString();
				// Without both a link and an ENTITY_ID there is nothing to route the answer to.
				if (link == 0 || nodeId.IsNullOrDBNullOrEmpty())
				{
					Log("Не удалось распознать ответ по MessageId: " + s);
					return;
				}
				operationResult = resultMessage.GetResponse(out description);
				// Internal is a normal answer and goes to the adapter for the node. Reject (017's
				// outcome of a RequestRejected) is stored on the application. Any other result stops processing.
				if (!operationResult.InList(AdapterOperationResult.Internal, AdapterOperationResult.Reject))
				{
					Log(description);
					return;
				}
				if (operationResult == AdapterOperationResult.Internal)
				{
					// The adapter is chosen by the row's ENTITY_ID and gets the application link,
					// the message id s and the response text.
					var adapter = Smev2AdapterManager.GetSmev2Adapter(nodeId);
					adapter.Smev3ResponseResponseProcessing(null, link, s, description);
				}
				if (operationResult == AdapterOperationResult.Reject)
				{
					// The same arguments (link, COME_RESULT, "reject", description) go first to
					// SaveComeWithoutTable and then to RejectCome.
					ca = new CommandArguments(ApplicationContext.Current.ConnectionSettings)
					{
						Arguments = new object[] { link, "COME_RESULT", "reject", description }
					};
					DomainProxy.ExecuteCommand<BaseResult>(comeModel.SaveComeWithoutTable, ca);
					DomainProxy.ExecuteCommand<EmptyResult>(comeModel.RejectCome, ca);
				}
				List<string> attachmentFileNames;
				// The client is disposed as soon as the attachments are fetched; GetFtpClient may
				// return null, which a using block accepts.
				using (var client = GetFtpClient(Mode))
				{
					operationResult = resultMessage.GetAttachment(out attachmentFileNames, client);
				}
				// Error passes this check without logging, and the next condition does no work for
				// it.
				if (!operationResult.InList(AdapterOperationResult.Internal, AdapterOperationResult.Error))
				{
					Log(description);
					return;
				}
				// Each file is uploaded through FileLoader and saved as its own
				// COME_ATTACHMENT_RESULT row under its bare file name.
				if (operationResult == AdapterOperationResult.Internal && attachmentFileNames != null && attachmentFileNames.Count > 0)
				{
					foreach (var attachment in attachmentFileNames)
					{
						ca = new CommandArguments(ApplicationContext.Current.ConnectionSettings)
						{
							Arguments = new object[]
							{
								link,
								"COME_ATTACHMENT_RESULT",
								Path.GetFileName(attachment),
								SmevSync.FileLoader.Upload(attachment)
							}
						};
						DomainProxy.ExecuteCommand<BaseResult>(comeModel.SaveComeWithoutTable, ca);
					}
				}
			}
			finally
			{
				// Runs on every exit, including exceptions, which still propagate after Ack
				// returns.
				Ack(s, Mode);
			}
		}
		/// <summary>
		/// Returns true without sending when the id is not a GUID, true when the ack call returns a
		/// reply, and false on failure; InternalProcess ignores the result.
		/// </summary>
		private bool Ack(string messageId, Smev3Mode mode)
		{
			/*
			 * Для СМЭВ3. Пришлось вставить это, т.к. уже была закреплена инфраструктура со смэв2,
			 * а ответы в волне 2 принимаются и не нужно вызывать Ack.
			 */
			if (!Guid.TryParse(messageId, out _))
			{
				return true;
			}

			Log("Вызов операции Ack ...");
			try
			{
				if (messageId.IsNullOrDBNullOrEmpty())
				{
					Log("Не указан идентификатор сообщения");
					return false;
				}
				var message = SmevRequestHelper.PrepareAckMessage(
					SmevVersions.SubVersion(SMEV_VERSION),
					null,
					messageId,
					mode);

				var resultMessage = SendMessage(message);
				// Success means only that a reply came back; its status is not inspected.
				return resultMessage != null;
			}
			catch (Exception e)
			{
				// The exception is logged and swallowed so that Ack never throws out of the
				// caller's finally block.
				Log(string.Format("Ошибка Ack: {0}", e));
				return false;
			}
			finally
			{
				Log("Завершение операции Ack");
			}
		}
	}
}
