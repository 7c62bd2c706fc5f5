using System;
using System.Data;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.SMU.DomainControllers.Smev.Smev2;
using Allabex.SMU.DomainObjects.Data;

namespace Allabex.Smev.Sync.Service.V2
{
    /// <summary>
    /// SMEV 2 applications, one pass: reads the applications waiting for the exchange
    /// (dbo.UnprocessedAdapterComeList: link, type, status) into the queue, then per type reads back
    /// the status or result of those in processing and sends the new ones through the type's adapter.
    /// A failure of one type is logged and the next type still runs.
    /// </summary>
    public class ProcessingComes : SmevThreadBase
    {
        public ProcessingComes() : base("Обработка заявок СМЭВ 2")
        {
        }

        protected override void InternalProcess()
        {
            var arguments = new CommandArguments(ApplicationContext.Current.ConnectionSettings);
            DataSet data = arguments.ExecuteDataSetSp("dbo.UnprocessedAdapterComeList", 0);
            if (data != null && data.Tables.Count != 0)
            {
                SmevSync2.UnprocessedDataAdd(data.Tables[0].Rows.Cast<DataRow>().Select(row => new Come(row)).ToList());
            }

            var groups = SmevSync2.GetUnprocessedComesByType().ToList();
            if (groups.Count == 0)
            {
                Log("Нет заявок СМЭВ 2 для обработки");
                return;
            }

            foreach (var group in groups)
            {
                var comes = group.ToList();
                SmevSync2.Processing(comes);
                try
                {
                    var adapter = Smev2AdapterManager.GetSmev2Adapter(group.Key);
                    foreach (var come in comes.Where(come => come.State == ComeState.Process))
                    {
                        Log($"Результат чтения результата заявления \"{group.Key}\" (ID: {come.Link}): {adapter.GetResult(null, come.Link)}");
                    }
                    foreach (var come in comes.Where(come => come.State == ComeState.Send))
                    {
                        Log($"Результат подачи заявления \"{group.Key}\" (ID: {come.Link}): {adapter.SendRequest(null, come.Link)}");
                    }
                }
                catch (Exception exception)
                {
                    LogError(exception, $"Ошибка обработки заявлений \"{group.Key}\"");
                }
                finally
                {
                    SmevSync2.ProcessedDataRemove(comes);
                }
            }
        }
    }
}
