/*
 * Moves SMEV 3 messages between the transport service and the database through stored procedures
 * called on KsDbClient. The save, state, ack and attachment writers bind fields of a request
 * object as parameters and run one procedure each. The readers pick the next outgoing request,
 * outgoing response or incoming message and map its single row back to an object. The four message
 * savers run the message procedure and then the attachment procedure inside one TransactionAction,
 * so both commit or roll back together. Keys the database generates come back through InputOutput
 * or Output parameters and are written back into the object that was passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.WS.SMEV3.Wrapper;

namespace Allabex.SMU.DomainObjects.Smev3
{
	/// <summary>
	/// Адаптер для передачи сообщений между транспортной службой и интеграционной платформой СМЭВ 3.
	/// </summary>
	public static class Smev3TransportAdapter
	{
		/// <summary>
		/// Сохранение исходящего запроса.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="requestSave">Сохраняемый запрос.</param>
		public static void OutputRequestSave(CommandArguments arguments, Smev3SaveOutputRequest requestSave)
		{
			// The message row and its attachments share one transaction, so a failure while adding
			// any attachment also rolls back the request row.
			TransactionAction(arguments, (client, transaction) =>
			{
				OutputRequestSave(client, transaction, requestSave);

				// AttachmentsAdd binds the Link each attachment already carries; the
				// requestSave.Link set by the call above is not copied into the attachments here.
				AttachmentsAdd(client, transaction, requestSave.Attachments);
			});
		}

		/// <summary>
		/// Сохранение исходящего запроса.
		/// </summary>
		/// <param name="client">Клиент подключения к БД.</param>
		/// <param name="transaction">Транзакция.</param>
		/// <param name="requestSave">Сохраняемый запрос.</param>
		private static void OutputRequestSave(KsDbClient client, DbTransaction transaction, Smev3SaveOutputRequest requestSave)
		{
			// The client may still hold parameters from an earlier step in the same transaction,
			// so the list is reset before binding.
			client.ClearParameters();

			// Link is InputOutput: the caller's value goes in and the procedure's value comes
			// back. After execution it is unboxed with an int cast, so the procedure must leave an
			// int there. A null value makes the cast throw, and TransactionAction then rolls
			// everything back.
			var linkParameter = client.AddParameter("Link", requestSave.Link, ParameterDirection.InputOutput);
			// The info type is sent as its ToString text rather than as a number.
			client.AddParameter("InfoType", requestSave.InfoType.ToString());
			client.AddParameter("EnvType", (int)requestSave.EnvType);
			client.AddParameter("ReferenceMessageId", requestSave.ReferenceMessageId);
			client.AddParameter("TransactionCode", requestSave.TransactionCode);
			client.AddParameter("NodeId", requestSave.NodeId);
			client.AddParameter("EOL", requestSave.EOL);
			client.AddParameter("MessagePrimaryContent", requestSave.MessagePrimaryContent);
			// The flag is sent as an integer: true becomes 1 and false becomes 0.
			client.AddParameter("IsTestMessage", Convert.ToInt32(requestSave.IsTestMessage));
			client.AddParameter("LinkMo", requestSave.LinkMo);

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp(transaction, "dbo.r_smev3_out_request_save");
			//-------------------------

			requestSave.Link = (int)linkParameter.Value;
		}

		/// <summary>
		/// Сохранение исходящего ответа.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="responseSave">Сохраняемый ответ.</param>
		public static void OutputResponseSave(CommandArguments arguments, Smev3SaveOutputResponse responseSave)
		{
			// This has the same shape as the request save: the response row and its attachments
			// commit or roll back together.
			TransactionAction(arguments, (client, transaction) =>
			{
				OutputResponseSave(client, transaction, responseSave);

				AttachmentsAdd(client, transaction, responseSave.Attachments);
			});
		}

		/// <summary>
		/// Сохранение исходящего ответа.
		/// </summary>
		/// <param name="client">Клиент подключения к БД.</param>
		/// <param name="transaction">Транзакция.</param>
		/// <param name="responseSave">Сохраняемый ответ.</param>
		private static void OutputResponseSave(KsDbClient client, DbTransaction transaction, Smev3SaveOutputResponse responseSave)
		{
			client.ClearParameters();

			// As in the request save, the Link the procedure returns replaces responseSave.Link
			// and must be an int for the cast after execution.
			var linkParameter = client.AddParameter("Link", responseSave.Link, ParameterDirection.InputOutput);
			client.AddParameter("LinkInRequest", responseSave.LinkInRequest);
			client.AddParameter("ResponseType", (int)responseSave.ResponseType);
			client.AddParameter("MessagePrimaryContent", responseSave.MessagePrimaryContent);
			// The object's RejectCode and RejectDescription are bound under the procedure's
			// RejectionCode and RejectionDescription names.
			client.AddParameter("RejectionCode", responseSave.RejectCode);
			client.AddParameter("RejectionDescription", responseSave.RejectDescription);
			client.AddParameter("StatusCode", responseSave.StatusCode);
			client.AddParameter("StatusDescription", responseSave.StatusDescription);
			// StatusParameter is passed as it is here, whereas InputResponseSave serializes it
			// with Smev3StatusParameters first.
			client.AddParameter("StatusParameter", responseSave.StatusParameter);

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp(transaction, "dbo.r_smev3_out_response_save");
			//-------------------------

			responseSave.Link = (int)linkParameter.Value;
		}

		/// <summary>
		/// Сохранение входящего ответа.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="responseSave">Сохраняемый ответ.</param>
		public static void InputResponseSave(CommandArguments arguments, Smev3SaveInputResponse responseSave)
		{
			// The incoming response row and its attachments are written in one transaction.
			TransactionAction(arguments, (client, transaction) =>
			{
				InputResponseSave(client, transaction, responseSave);

				AttachmentsAdd(client, transaction, responseSave.Attachments);
			});
		}

		/// <summary>
		/// Сохранение входящего ответа.
		/// </summary>
		/// <param name="client">Клиент подключения к БД.</param>
		/// <param name="transaction">Транзакция.</param>
		/// <param name="responseSave">Сохраняемый ответ.</param>
		private static void InputResponseSave(KsDbClient client, DbTransaction transaction, Smev3SaveInputResponse responseSave)
		{
			client.ClearParameters();

			var linkParameter = client.AddParameter("Link", responseSave.Link, ParameterDirection.InputOutput);
			client.AddParameter("EnvType", (int)responseSave.EnvType);
			client.AddParameter("ResponseType", (int)responseSave.ResponseType);
			client.AddParameter("MessageId", responseSave.MessageId);
			client.AddParameter("OriginalMessageId", responseSave.OriginalMessageId);
			client.AddParameter("OriginalTransactionCode", responseSave.OriginalTransactionCode);
			client.AddParameter("ReferenceMessageId", responseSave.ReferenceMessageId);
			client.AddParameter("MessagePrimaryContent", responseSave.MessagePrimaryContent);
			client.AddParameter("RejectionCode", responseSave.RejectionCode);
			client.AddParameter("RejectionDescription", responseSave.RejectionDescription);
			client.AddParameter("StatusCode", responseSave.StatusCode);
			client.AddParameter("StatusDescription", responseSave.StatusDescription);
			// The status parameter object is serialized to text before binding, and
			// GetResponseToSend reverses this with Deserialize when it reads a response back.
			var statusParameter = Smev3StatusParameters.Serialize(responseSave.StatusParameter);
			client.AddParameter("StatusParameter", statusParameter);
			client.AddParameter("ApsOriginalMessageId", responseSave.ApsOriginalMessageId);
			client.AddParameter("ApsStatusCategory", responseSave.ApsStatusCategory);
			client.AddParameter("ApsStatusDetails", responseSave.ApsStatusDetails);
			client.AddParameter("ApsFaultCode", responseSave.ApsFaultCode);
			client.AddParameter("ApsFaultDescription", responseSave.ApsFaultDescription);
			// Both parameters are Output-only and typed Int32, so their input values are not sent
			// to the procedure; the values the procedure fills in are copied back into
			// responseSave below.
			var linkOutRequestParameter = client.AddParameter("LinkOutRequest", responseSave.LinkOutRequest, ParameterDirection.Output, DbType.Int32);
			var linkOutResponseParameter = client.AddParameter("LinkOutResponse", responseSave.LinkOutResponse, ParameterDirection.Output, DbType.Int32);

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp(transaction, "dbo.r_smev3_in_response_save");
			//-------------------------

			responseSave.Link = (int)linkParameter.Value;
			// Unlike Link, these two are converted with To<int?> into nullable ints rather than
			// unboxed with a cast.
			responseSave.LinkOutRequest = linkOutRequestParameter.Value.To<int?>();
			responseSave.LinkOutResponse = linkOutResponseParameter.Value.To<int?>();
		}

		/// <summary>
		/// Сохранение входящего запроса.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="requestSave">Сохраняемый запрос.</param>
		public static void InputRequestSave(CommandArguments arguments, Smev3SaveInputRequest requestSave)
		{
			// The incoming request row and its attachments are written in one transaction.
			TransactionAction(arguments, (client, transaction) =>
			{
				InputRequestSave(client, transaction, requestSave);

				AttachmentsAdd(client, transaction, requestSave.Attachments);
			});
		}

		/// <summary>
		/// Сохранение входящего запроса.
		/// </summary>
		/// <param name="client">Клиент подключения к БД.</param>
		/// <param name="transaction">Транзакция.</param>
		/// <param name="requestSave">Сохраняемый запрос.</param>
		private static void InputRequestSave(KsDbClient client, DbTransaction transaction, Smev3SaveInputRequest requestSave)
		{
			client.ClearParameters();

			var linkParameter = client.AddParameter("Link", requestSave.Link, ParameterDirection.InputOutput);
			client.AddParameter("EnvType", (int)requestSave.EnvType);
			client.AddParameter("MessageId", requestSave.MessageId);
			client.AddParameter("ReferenceMessageId", requestSave.ReferenceMessageId);
			client.AddParameter("TransactionCode", requestSave.TransactionCode);
			client.AddParameter("NodeId", requestSave.NodeId);
			client.AddParameter("EOL", requestSave.EOL);
			client.AddParameter("MessagePrimaryContent", requestSave.MessagePrimaryContent);
			// The flag is stored as 1 or 0, the same way as for outgoing requests.
			client.AddParameter("IsTestMessage", Convert.ToInt32(requestSave.IsTestMessage));
			client.AddParameter("ReplyTo", requestSave.ReplyTo);

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp(transaction, "dbo.r_smev3_in_request_save");
			//-------------------------

			requestSave.Link = (int)linkParameter.Value;
		}

		/// <summary>
		/// Сохранение состояния сообщения.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="state">Сохраняемое состояние.</param>
		public static void StateSave(CommandArguments arguments, Smev3SaveState state)
		{
			// Even this single procedure call is wrapped in a transaction, so a failure is rolled
			// back and rethrown.
			TransactionAction(arguments, (client, transaction) =>
			{
				StateSave(client, transaction, state);
			});
		}

		/// <summary>
		/// Сохранение состояния сообщения.
		/// </summary>
		/// <param name="client">Клиент подключения к БД.</param>
		/// <param name="transaction">Транзакция.</param>
		/// <param name="state">Сохраняемое состояние.</param>
		private static void StateSave(KsDbClient client, DbTransaction transaction, Smev3SaveState state)
		{
			client.ClearParameters();

			// Link is an input-only parameter here, and no key is read back.
			client.AddParameter("Link", state.Link);
			// The state enum is narrowed to a byte; the unchecked cast would truncate any
			// underlying value above 255.
			client.AddParameter("State", (byte)state.State);
			client.AddParameter("Message", state.Message);
			client.AddParameter("Note", state.Note);

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp(transaction, "dbo.r_smev3_state_save");
			//-------------------------
		}

		/// <summary>
		/// Сохранение типа сведения.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="infoType">Сохраняемый тип сведения.</param>
		public static void InfoTypeSave(CommandArguments arguments, Smev3SaveInfoType infoType)
		{
			TransactionAction(arguments, (client, transaction) =>
			{
				InfoTypeSave(client, transaction, infoType);
			});
		}

		/// <summary>
		/// Сохранение типа сведения.
		/// </summary>
		/// <param name="client">Клиент подключения к БД.</param>
		/// <param name="transaction">Транзакция.</param>
		/// <param name="infoType">Сохраняемый тип сведения.</param>
		private static void InfoTypeSave(KsDbClient client, DbTransaction transaction, Smev3SaveInfoType infoType)
		{
			client.ClearParameters();

			client.AddParameter("Link", infoType.Link);
			// Stored as text, the same way OutputRequestSave binds InfoType.
			client.AddParameter("InfoType", infoType.InfoType.ToString());

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp(transaction, "dbo.r_smev3_info_type_save");
			//-------------------------
		}

		/// <summary>
		/// Сохранение идентификатора сообщения.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="messageId">Сохраняемый идентификатор сообщения.</param>
		public static void MessageIdSave(CommandArguments arguments, Smev3SaveMessageId messageId)
		{
			TransactionAction(arguments, (client, transaction) =>
			{
				MessageIdSave(client, transaction, messageId);
			});
		}

		/// <summary>
		/// Сохранение идентификатора сообщения.
		/// </summary>
		/// <param name="client">Клиент подключения к БД.</param>
		/// <param name="transaction">Транзакция.</param>
		/// <param name="messageId">Сохраняемый идентификатор сообщения.</param>
		private static void MessageIdSave(KsDbClient client, DbTransaction transaction, Smev3SaveMessageId messageId)
		{
			client.ClearParameters();

			// Link and MessageId are both plain inputs, and nothing is read back.
			client.AddParameter("Link", messageId.Link);
			client.AddParameter("MessageId", messageId.MessageId);

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp(transaction, "dbo.r_smev3_message_id_save");
			//-------------------------
		}

		/// <summary>
		/// Установка признака получения сообщения.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="ack">Признак получения сообщения.</param>
		public static void SetAck(CommandArguments arguments, Smev3SetAck ack)
		{
			TransactionAction(arguments, (client, transaction) =>
			{
				SetAck(client, transaction, ack);
			});
		}

		/// <summary>
		/// Установка признака получения сообщения.
		/// </summary>
		/// <param name="client">Клиент подключения к БД.</param>
		/// <param name="transaction">Транзакция.</param>
		/// <param name="ack">Признак получения сообщения.</param>
		private static void SetAck(KsDbClient client, DbTransaction transaction, Smev3SetAck ack)
		{
			client.ClearParameters();

			// Link and the Ack value are both plain inputs, and nothing is read back.
			client.AddParameter("Link", ack.Link);
			client.AddParameter("Ack", ack.Ack);

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp(transaction, "dbo.r_smev3_set_ack");
			//-------------------------
		}

		/// <summary>
		/// Транзакция.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="action">Действие, выполняемое в транзакции.</param>
		private static void TransactionAction(CommandArguments arguments, Action<KsDbClient, DbTransaction> action)
		{
			// The using blocks dispose in reverse order, so the transaction is disposed before the
			// client.
			using (var client = new KsDbClient(arguments))
			using (var transaction = client.BeginTransaction())
			{
				// Commit runs only after the whole action returns, so every procedure call the
				// action makes lands in one unit of work.
				try
				{
					action(client, transaction);

					transaction.Commit();
				}
				catch (Exception)
				{
					// Any exception triggers a rollback and is rethrown with a bare throw, so
					// callers see the original exception and stack trace.
					transaction.Rollback();
					throw;
				}
			}
		}

		/// <summary>
		/// Транзакция.
		/// </summary>
		/// <typeparam name="TResult">Тип возвращаемого значения.</typeparam>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="func">Действие.</param>
		/// <returns></returns>
		private static TResult TransactionFunc<TResult>(CommandArguments arguments, Func<KsDbClient, DbTransaction, TResult> func)
		{
			// This has the same commit and rollback shape as TransactionAction, but it returns the
			// function's result only after Commit succeeds.
			using (var client = new KsDbClient(arguments))
			using (var transaction = client.BeginTransaction())
			{
				try
				{
					var result = func(client, transaction);
					transaction.Commit();
					return result;
				}
				catch (Exception)
				{
					transaction.Rollback();
					throw;
				}
			}
		}

		/// <summary>
		/// Получение запроса для отправки.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="envType">Тип среды.</param>
		/// <returns></returns>
		public static Smev3SendRequest GetRequestToSend(CommandArguments arguments, Smev3EnvType envType)
		{
			// This is a read-only query: no transaction is opened, and the client is disposed once
			// the mapped object is returned.
			using (var client = new KsDbClient(arguments))
			{
				client.AddParameter("EnvType", (int)envType);

				//--- Взаимодействие с БД
				var dataSet = client.ExecuteDataSetSp("dbo.r_smev3_get_request_to_send", 1);
				//-------------------------

				if ((dataSet == null)
					|| (dataSet.Tables.Count != 1)
					|| (dataSet.Tables[0].Rows.Count != 1)
					)
					return null;

				// Reached only when the procedure returns exactly one table with exactly one row.
				// Zero rows, several rows or an extra table all give null, so null means there is
				// nothing to send.
				var row = dataSet.Tables[0].Rows[0];

				// env_type is read as a byte and then cast to the enum, and is_test_message is
				// read as a bool. These mirror the int and 0/1 forms used when saving.
				return new Smev3SendRequest
				{
					Link = row["link"].To<int>(),
					EnvType = (Smev3EnvType)row["env_type"].To<byte>(),
					MessageId = row["message_id"].To<Guid?>(),
					ReferenceMessageId = row["reference_message_id"].To<Guid?>(),
					TransactionCode = row["transaction_code"].To<string>(),
					NodeId = row["node_id"].To<string>(),
					EOL = row["eol"].To<DateTime?>(),
					MessagePrimaryContent = row["message_primary_content"].To<string>(),
					IsTestMessage = row["is_test_message"].To<bool>()
				};
			}
		}

		/// <summary>
		/// Получение ответа для отправки.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <param name="envType">Тип среды.</param>
		/// <returns></returns>
		public static Smev3SendResponse GetResponseToSend(CommandArguments arguments, Smev3EnvType envType)
		{
			using (var client = new KsDbClient(arguments))
			{
				client.AddParameter("EnvType", (int)envType);

				//--- Взаимодействие с БД
				var dataSet = client.ExecuteDataSetSp("dbo.r_smev3_get_response_to_send", 1);
				//-------------------------

				if ((dataSet == null)
					|| (dataSet.Tables.Count != 1)
					|| (dataSet.Tables[0].Rows.Count != 1)
					)
					return null;

				// Reached only for exactly one table with exactly one row; any other shape returns
				// null above.
				var row = dataSet.Tables[0].Rows[0];

				// Column and property names differ here: rejection_code feeds RejectCode, and the
				// status_parameter text is deserialized into the object form that
				// InputResponseSave serializes.
				return new Smev3SendResponse
				{
					Link = row["link"].To<int>(),
					EnvType = (Smev3EnvType)row["env_type"].To<byte>(),
					To = row["to"].To<string>(),
					MessageId = row["message_id"].To<Guid?>(),
					ResponseType = (Smev3ResponseType)row["response_type"].To<byte>(),
					MessagePrimaryContent = row["message_primary_content"].To<string>(),
					RejectCode = row["rejection_code"].To<string>(),
					RejectDescription = row["rejection_description"].To<string>(),
					StatusCode = row["status_code"].To<int?>(),
					StatusDescription = row["status_description"].To<string>(),
					StatusParameter = Smev3StatusParameters.Deserialize(row["status_parameter"].To<string>())
				};
			}
		}

		/// <summary>
		/// Получение входящего сообщения для обработки.
		/// </summary>
		/// <param name="arguments">Аргументы подключения к БД.</param>
		/// <returns></returns>
		public static Smev3InputMessage GetInputMessage(CommandArguments arguments)
		{
			// Unlike the two send readers, no environment type is bound and any table count above
			// zero is accepted. Only the first table is read, and it must hold exactly one row.
			using (var client = new KsDbClient(arguments))
			{
				//--- Взаимодействие с БД
				var dataSet = client.ExecuteDataSetSp("dbo.r_smev3_get_msg_to_processing", 1);
				//-------------------------

				if ((dataSet == null) || (dataSet.Tables.Count == 0) || (dataSet.Tables[0].Rows.Count != 1))
					return null;

				var row = dataSet.Tables[0].Rows[0];

				// response_type is read as a nullable int. For example, a stored 2 becomes
				// (Smev3ResponseType)2, while an empty value stays null instead of turning into
				// the enum's zero member.
				var responseType = row["response_type"].To<int?>();

				// StatusParameter stays the raw stored string here and is not deserialized as it
				// is in GetResponseToSend.
				return new Smev3InputMessage
				{
					Link = row["link"].To<int>(),

					Type = (Smev3InputMessageType)row["type"].To<byte>(),

					MessagePrimaryContent = row["message_primary_content"].To<string>(),
					OriginalMessageID = row["original_message_id"].To<Guid?>(),

					ResponseType = responseType == null ? (Smev3ResponseType?)null : (Smev3ResponseType)responseType.Value,
					RejectionCode = row["rejection_code"].To<string>(),
					RejectionDescription = row["rejection_description"].To<string>(),
					StatusCode = row["status_code"].To<int?>(),
					StatusDescription = row["status_description"].To<string>(),
					StatusParameter = row["status_parameter"].To<string>(),

					ApsOriginalMessageID = row["aps_original_message_id"].To<Guid?>(),
					ApsStatusCategory = row["aps_status_category"].To<string>(),
					ApsStatusDetails = row["aps_status_details"].To<string>(),
					ApsFaultCode = row["aps_fault_code"].To<string>(),
					ApsFaultDescription = row["aps_fault_description"].To<string>()
				};
			}
		}

		#region Attachments

		/// <summary>
		/// Add attachments.
		/// </summary>
		/// <param name="arguments">Command arguments.</param>
		/// <param name="attachments">Attachments to save.</param>
		public static void AttachmentsAdd(CommandArguments arguments, ICollection<Smev3SaveAttachment> attachments)
		{
			// This public entry adds attachments on their own, all inside one shared transaction.
			TransactionAction(arguments, (client, transaction) =>
			{
				AttachmentsAdd(client, transaction, attachments);
			});
		}

		/// <summary>
		/// A null or empty collection is a no-op, so the message savers can pass Attachments
		/// without checking it. A failure on any attachment ends the loop, and the enclosing
		/// transaction rolls back the ones already added.
		/// </summary>
		private static void AttachmentsAdd(KsDbClient client, DbTransaction transaction, ICollection<Smev3SaveAttachment> attachments)
		{
			if ((attachments == null) || (attachments.Count == 0))
				return;

			foreach (var attachment in attachments)
			{
				AttachmentAdd(client, transaction, attachment);
			}
		}

		/// <summary>
		/// There is one procedure call per attachment. The attachment's Link is bound as LinkUp, so
		/// it must be set on each attachment before this runs.
		/// </summary>
		private static void AttachmentAdd(KsDbClient client, DbTransaction transaction, Smev3SaveAttachment attachment)
		{
			client.ClearParameters();

			client.AddParameter("LinkUp", attachment.Link);
			client.AddParameter("UUID", attachment.Uuid);
			client.AddParameter("Name", attachment.FileName);
			client.AddParameter("Data", attachment.FileData);

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp(transaction, "dbo.r_smev3_attachment_add");
			//-------------------------
		}

		/// <summary>
		/// Save attachments.
		/// </summary>
		/// <param name="arguments">Command arguments.</param>
		/// <param name="attachments">Attachments to save.</param>
		/// <returns></returns>
		public static HtmlResult AttachmentsSave(CommandArguments arguments, ICollection<Smev3SaveAttachment> attachments)
		{
			// Returns null when there is nothing to save; the empty transaction is still
			// committed.
			return TransactionFunc(arguments, (client, transaction) =>
			{
				return AttachmentsSave(client, transaction, attachments);
			});
		}

		/// <summary>
		/// Unlike AttachmentsAdd, this sends all attachments at once. They are copied into a
		/// DataTable, created as a temporary table on the transaction and handled by a single
		/// procedure call.
		/// </summary>
		private static HtmlResult AttachmentsSave(KsDbClient client, DbTransaction transaction, ICollection<Smev3SaveAttachment> attachments)
		{
			if ((attachments == null) || (attachments.Count == 0))
				return null;

			client.ClearParameters();

			var table = CreateAttachmentsSaveTable();
			FillAttachmentsSaveTable(table, attachments);
			// The temporary table is created on the transaction before the procedure runs; the
			// procedure itself receives no parameters after the clear above.
			client.CreateTempTable(transaction, table);

			//--- Взаимодействие с БД
			var dataSet = client.ExecuteDataSetSp(transaction, "dbo.r_smev3_attachment_save", refCursorsCount: 0);
			//-------------------------

			using (var hcClient = new KsDbClient(client.Arguments))
			{
				// The dataset is turned into an HtmlResult by a second client built from the same
				// arguments, not by the client that holds the transaction.
				return hcClient.GetHtmlCode(dataSet, 1);
			}

		}

		/// <summary>
		/// Each attachment becomes one row. The link column is never filled, so it keeps its
		/// default in every row.
		/// </summary>
		private static void FillAttachmentsSaveTable(DataTable table, ICollection<Smev3SaveAttachment> attachments)
		{
			foreach (var attachmentInfo in attachments)
			{
				var row = table.NewRow();

				row["link_up"] = attachmentInfo.Link;
				row["uuid"] = attachmentInfo.Uuid;
				row["name"] = attachmentInfo.FileName;
				row["data"] = attachmentInfo.FileData;

				table.Rows.Add(row);
			}
		}

		/// <summary>
		/// link is added first with default nullability. link_up, uuid and name are marked as not
		/// allowing DBNull, while data may be empty.
		/// </summary>
		private static DataTable CreateAttachmentsSaveTable()
		{
			var result = new DataTable("smev3_attachment_save") { Columns = { { "link", typeof(int) } } };

			result.Columns.Add("link_up", typeof(int)).AllowDBNull = false;
			result.Columns.Add("uuid", typeof(Guid)).AllowDBNull = false;
			result.Columns.Add("name", typeof(string)).AllowDBNull = false;
			result.Columns.Add("data", typeof(byte[]));

			return result;
		}

		/// <summary>
		/// Update attachment names.
		/// </summary>
		/// <param name="arguments">Command arguments.</param>
		/// <param name="table">Table with updated values.</param>
		public static void UpdateAttachmentNames(CommandArguments arguments, DataTable table)
		{
			// This is the same commit-or-rollback pattern as TransactionAction, written inline
			// with a bare catch.
			using (var client = new KsDbClient(arguments))
			using (var transaction = client.BeginTransaction())
			{
				try
				{
					UpdateAttachmentNames(client, transaction, table);

					transaction.Commit();
				}
				catch
				{
					transaction.Rollback();
					throw;
				}
			}
		}

		/// <summary>
		/// The update joins dbo.r_smev3_attachment to #attachment_new_name on link and copies
		/// new_name. The passed table must therefore end up as that temporary table with link and
		/// new_name columns. Rows whose link matches no attachment change nothing.
		/// </summary>
		private static void UpdateAttachmentNames(KsDbClient client, DbTransaction transaction, DataTable table)
		{
			client.CreateTempTable(transaction, table);

			//--- Взаимодействие с БД
			client.ExecuteNonQueryText(transaction, @"
update s3a
set name = t.new_name
from dbo.r_smev3_attachment as s3a
inner join #attachment_new_name as t on (t.link = s3a.link)
");
			//-------------------------
		}

		/// <summary>
		/// Get attachments data from database.
		/// </summary>
		/// <param name="arguments">Command arguments.</param>
		/// <param name="link">Attachment link to get.</param>
		/// <returns></returns>
		public static Smev3Attachments GetAttachments(CommandArguments arguments, int link)
		{
			// The attachments are read without a transaction.
			using (var client = new KsDbClient(arguments))
			{
				return GetAttachments(client, link);
			}
		}

		private static Smev3Attachments GetAttachments(KsDbClient client, int link)
		{
			client.AddParameter("Link", link);

			//--- Взаимодействие с БД
			var dataSet = client.ExecuteDataSetSp("dbo.r_smev3_attachment_get", 1);
			//-------------------------

			var result = new Smev3Attachments();

			// When the procedure returns no table, the result is an empty collection rather than
			// null; an empty table also yields an empty collection.
			if (dataSet.Tables.Count == 0)
				return result;

			foreach (var row in dataSet.Tables[0].Rows.Cast<DataRow>())
			{
				// Each returned row maps to one Smev3Attachment, added in the order the procedure
				// returns them.
				var loadInfo = new Smev3Attachment
				{
					Link = row["link"].To<int>(),
					RowGuid = row["row_guid"].To<Guid>(),
					LinkUp = row["link_up"].To<int>(),
					Uuid = row["uuid"].To<Guid>(),
					Name = row["name"].To<string>(),
					Data = row["data"].To<byte[]>()
				};

				result.Add(loadInfo);
			}

			return result;
		}

		/// <summary>
		/// Delete attachments from database.
		/// </summary>
		/// <param name="arguments">Command arguments.</param>
		/// <param name="link">Attachment holder link.</param>
		public static void DeleteAttachments(CommandArguments arguments, int link)
		{
			using (var client = new KsDbClient(arguments))
			{
				DeleteAttachments(client, link);
			}
		}

		/// <summary>
		/// This overload runs on the caller's client without passing a transaction. It deletes
		/// every attachment whose link_up equals link.
		/// </summary>
		public static void DeleteAttachments(KsDbClient client, int link)
		{
			string linkParameter;
			// AddParameter hands back a name through out, and string.Format inserts that name into
			// the SQL, so the link number itself is not formatted into the text.
			client.AddParameter("Link", link, out linkParameter);

			//--- Взаимодействие с БД
			client.ExecuteNonQueryText(string.Format(@"
delete a from dbo.r_smev3_attachment as a where (a.link_up = {0})
", linkParameter));
			//-------------------------
		}

		#endregion

		/// <summary>
		/// Opens a client and runs dbo.r_smev3_in_response_binding for one incoming response key,
		/// without a transaction.
		/// </summary>
		public static void InputResponseBinding(CommandArguments arguments, int linkInResponse)
		{
			using (var client = new KsDbClient(arguments))
			{
				InputResponseBinding(client, linkInResponse);
			}
		}

		/// <summary>
		/// Only LinkInResponse is bound, and nothing is read back from the procedure.
		/// </summary>
		private static void InputResponseBinding(KsDbClient client, int linkInResponse)
		{
			client.AddParameter("LinkInResponse", linkInResponse);

			//--- Взаимодействие с БД
			client.ExecuteNonQuerySp("dbo.r_smev3_in_response_binding");
			//-------------------------
		}
	}
}
