/*
 * One task loads a user-chosen SQL script for credit import. It checks the whole text against
 * regex patterns for statements it refuses. Every matched command name is collected into a single
 * error message, so the user sees all refused statements at once and the import stops. A script
 * with no matches has its GO separators replaced by line breaks. It is then wrapped in a
 * CreditsExchangeIdentifier with mode "import" and opened through CreditsExportPresenter.BeginOpen
 * with a Control3D background handler.
 */
using Allabex.Budget.DomainControllers.Presenters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Multithreading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Allabex.Budget.MonoViews.Tasks
{
    /// <summary>
    /// Набор задач для обмена кредитами с потребителем
    /// </summary>
    public class CreditsExchangeTasks
    {
        /// <summary>
        /// Pairs a regex with the command name shown in the error text for that match.
        /// </summary>
        private struct DeniedPatterns
        {
            public string Command;
            public string Pattern;
        }
        /// <summary>
        /// Импорт файла с кредитами по контрагенту с потребителем
        /// </summary>
        [Task("Budget.CreditsExchange.Import")]
        public static void CreditsImport()
        {
            using (var ofd = new OpenFileDialog
            {
                DefaultExt = "sql",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = "SQL файлы(*.sql)|*.sql",
                Title = "Загрузка данных по кредитам"
            })
            {
                if (ofd.ShowDialog() == MonoDialogResult.Ok)
                {
                    // The whole file is read into one string, so the patterns can match statements
                    // that span several lines.
                    var sqlQuery = File.ReadAllText(ofd.FileName, Encoding.Default);
                    var messageErrot = "";
                    var deniedPatterns = new List<DeniedPatterns>();
                    deniedPatterns.Add(new DeniedPatterns {Pattern = @"\buse\b\s*(\[\w+\])?",  Command = "USE"});
                    deniedPatterns.Add(new DeniedPatterns {Pattern = @"\balter\s*\btable\b",   Command = "ALTER"});
                    deniedPatterns.Add(new DeniedPatterns {Pattern = @"\bdelete\b\s*\bfrom\b", Command = "DELETE"});
                    deniedPatterns.Add(new DeniedPatterns {Pattern = @"\bupdate\b",            Command = "UPDATE"});
                    // DROP TABLE is reported unless the table name is one of the listed names. The
                    // name may have one or two leading '#' characters. The lookahead ends with \b,
                    // so "drop table #t_credit_sum" is not reported, but "drop table
                    // t_credit_sum2" and "drop table t_other" are.
                    deniedPatterns.Add(new DeniedPatterns {
                        Pattern = @"\bdrop\b\s+\btable\b\s+\#?\#?\b(?!(t_credit_doc|t_object_credit|t_rem3_credit|t_credit_sum|predict_t|t_predict_t)\b)\w+",
                        Command = "DROP TABLE"});
                    deniedPatterns.Add(new DeniedPatterns {Pattern = @"\bdrop\b\s*\[?\bdatabase\b\]?",       Command = "DROP DATABASE"});
                    // The first word after INSERT is checked against the same name list. For
                    // example, "insert t_credit_doc" is not reported and "insert t_other" is.
                    deniedPatterns.Add(new DeniedPatterns {
                        Pattern = @"\binsert\b\s+\#?\#?\b(?!(t_credit_doc|t_object_credit|t_rem3_credit|t_credit_sum|predict_t|t_predict_t)\b)\w+",
                        Command = "INSERT"});
                    // CREATE TABLE uses the same name list, so the listed tables and their '#'
                    // forms can be created and any other name is reported.
                    deniedPatterns.Add(new DeniedPatterns {
                        Pattern = @"\bcreate\b\s+\btable\b\s+\#?\#?\b(?!(t_credit_doc|t_object_credit|t_rem3_credit|t_credit_sum|predict_t|t_predict_t)\b)\w+",
                        Command = "CREATE TABLE"});
                    // EXEC or EXECUTE is reported unless p_credit_import follows it. The procedure
                    // name may carry an optional dbo schema and square brackets. For example,
                    // "exec [dbo].[p_credit_import]" is not reported and "exec p_other" is.
                    deniedPatterns.Add(new DeniedPatterns {
                        Pattern = @"\bexec(ute\b)?\b(?!\s*\[?(dbo)?\]?\.?\[?\bp_credit_import\b\]?)",
                        Command = "EXEC(EXECUTE)"});
                    deniedPatterns.Add(new DeniedPatterns {Pattern = @"\btrigger\b",           Command = "TRIGGER"});
                    // This pattern needs a word between CREATE and INDEX, as in "create clustered
                    // index".
                    deniedPatterns.Add(new DeniedPatterns {Pattern = @"\bcreate\b\s+\w*\s+\bindex\b",  Command = "CREATE INDEX"});

                    // Every pattern is tested against the full text without regard to case.
                    // Matches add to the message rather than stopping at the first one.
                    foreach (var item in deniedPatterns)
                    {
                        var deniedRegex = new Regex(item.Pattern, RegexOptions.IgnoreCase);
                        if (deniedRegex.IsMatch(sqlQuery))
                        {
                            messageErrot += "В файле присутствует запрещенная инструкция " + item.Command + "\r\n";
                        }
                    }

                    // Any match leaves the message non-empty, so the script is rejected and the
                    // presenter is never resolved.
                    if(!Allabex.Core.Utils.Utils.IsNullOrEmpty(messageErrot))
                    {
                        ChooseBox.Show(messageErrot,
                            "Внимание",
                            ChooseBoxButtons.OK,
                            ChooseIcons.Error);
                        return;
                    }
                    // The presenter is disposed when this block ends, right after BeginOpen
                    // returns.
                    using (var presenter = PresenterProvider.ResolvePresenter<CreditsExportPresenter>(null))
                    {
                        // GO is a batch separator for client tools, not a T-SQL statement, so each
                        // standalone "go" word becomes a line break before the script is passed
                        // on.
                        sqlQuery = Regex.Replace(sqlQuery, @"\bgo\b", "\r\n", RegexOptions.IgnoreCase);
                        var outcomeIdentifier = new CreditsExchangeIdentifier("import", sqlQuery);
                        presenter.BeginOpen(new ViewContext() {BGHandlerType = BGHandlerTypes.Control3D}, outcomeIdentifier);
                    }
                }
            }
        }
    }
}
