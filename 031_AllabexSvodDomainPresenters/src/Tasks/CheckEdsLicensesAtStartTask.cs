/*
 * Runs at startup to warn the signed-in user about electronic-signature certificates that are
 * close to expiry. The user named "anonymous" is skipped. For every other user, the
 * EDS_NOTIFY_DAYS option is read, and a non-zero value loads the user's certificate records. Each
 * record is looked up by serial number in the current user's personal store, and a warning
 * paragraph is collected for each certificate that expires within that many days. Non-empty text
 * is shown in a modal HTML window. Any exception is saved and shown instead of being propagated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Utilities;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.DomainObjects.Abstract.Outcomes;
using Data = System.Data;
using Allabex.TaskSchedulerService.Common;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler(
        "CheckEDSLicensesAtStart",
        "Проверка сертификатов",
        "Проверка сертификатов",
        new[] { typeof(StartTrigger) },
        null,
        false,
        null,
        false,
        true)]
    public class CheckEDSLicensesAtStartTask : SchedulerTask<TaskSchedulerServiceSettings>
    {
        private readonly Tasks m_tasks;
        private readonly EdsTasks m_edsTasks;
        private readonly LoadDataProxy m_loadDataProxy;
        private readonly OptionsLoader m_optionsLoader;

        public CheckEDSLicensesAtStartTask(SchedulerTaskDeps<TaskSchedulerServiceSettings> deps,
               Tasks tasks, EdsTasks edsTasks, LoadDataProxy loadDataProxy,
               OptionsLoader optionsLoader) : base(deps)
        {
            m_tasks = tasks;
            m_edsTasks = edsTasks;
            m_loadDataProxy = loadDataProxy;
            m_optionsLoader = optionsLoader;
        }

        public override async Task RunAsync(CancellationToken cancellationToken)
        {
            // The comparison is ordinal and case-insensitive, so "Anonymous" or "ANONYMOUS" is
            // skipped as well.
            if (0 != string.Compare(AmbientApplicationContext.Current.UserName, "anonymous",
                    StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    string? protocol = String.Empty;
                    // A missing option defaults to 0, which turns the whole check off, and no
                    // protocol is shown.
                    int days = (await m_optionsLoader.GetOptionsAsync(DataSource, new[] { "EDS_NOTIFY_DAYS" })).GetValue("EDS_NOTIFY_DAYS", 0);
                    if (days != 0)
                    {
                        Data.DataTable serts = await m_loadDataProxy.GetInfoCertAsync(DataSource, cancellationToken);
                        if(DataSetUtils.HasRows(serts))
                        {
                            // Only the first column of each row is used. A value may carry a
                            // prefix before '#', which ChainEDSAtStart strips.
                            List<string?> sertNumbers = serts.Rows.Cast<Data.DataRow>().Select(r => DataSetUtils.GetString(r, 0)).ToList();
                            protocol = ChainEDSAtStart(sertNumbers, days);
                        }
                    }
                    if (!string.IsNullOrEmpty(protocol))
                    {
                        await m_tasks.ShowHtmlProtocolModalAsync(DataSource, "PLAIN_HTML_PROTOCOL", $"<html><body>{protocol}</body></html>", "Проверка сертификатов", cancellationToken);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
                }
            }
        }

        // Builds the warning HTML. One paragraph is appended for each certificate that is found
        // exactly once in the store and whose NotAfter is earlier than now plus the given days. A
        // closing advice sentence is added only if at least one paragraph was written. An empty
        // string is returned when no certificate qualifies.
        private string ChainEDSAtStart(List<string?> serts, int days)
        {
            StringBuilder protocol = new StringBuilder();
            X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
            try
            {
                // OpenExistingOnly makes Open throw when the store is absent. That exception
                // reaches the catch in RunAsync, and the finally block closes the store on every
                // path.
                store.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly);
                foreach (string sert in serts)
                {
                    // For example, "ABC#0123FF" becomes "0123FF", while a value with no '#' is
                    // used whole as the serial number.
                    int chpos = sert.IndexOf('#');
                    string number = chpos >= 0 ? sert.SubString(chpos + 1) : sert;
                    X509Certificate2Collection sertInstance = store.Certificates.Find(X509FindType.FindBySerialNumber, number, false);
                    // Zero matches, or more than one, are skipped silently.
                    if (sertInstance.Count == 1)
                    {
                        // With days = 30 and NotAfter 20 days away, now + 30 is later, so a
                        // warning is written. A certificate that has already expired also
                        // qualifies.
                        if (DateTime.Now.AddDays(days) > sertInstance[0].NotAfter)
                        {
                            // {0} is the serial number and {3} is the subject name from
                            // GetSertName. {1} is whole days left, which TimeSpan.Days truncates,
                            // so 2.9 days shows as 2. {2} is the expiry date.
                            protocol.AppendFormat(
                                "До окончания срока действия Вашего сертификата электронной подписи CN={3} №{0}" +
                                "  осталось {1} дней. С {2:dd.MM.yyyy} использование указанного сертификата в ПК «Свод-Смарт» будет невозможно.<br/><br/>",
                                    number, sertInstance[0].NotAfter.Subtract(DateTime.Now).Days,
                                    sertInstance[0].NotAfter, m_edsTasks.GetSertName(sertInstance[0].Subject));
                        }
                    }
                }
            }
            finally
            {
                store.Close();
            }

            if (protocol.Length > 0)
            {
                protocol.Append("Для продления возможности использования электронной подписи, обратитесь к ответственному лицу, курирующему изготовление сертификатов в Вашей организации для выпуска нового сертификата.");
            }

            return protocol.ToString();
        }
    }
}
