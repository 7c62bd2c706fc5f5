/*
 * Matches signature records from dbo.rv_eds_sign_lost against per-year text files that list file
 * paths, and sends the matching paths back to the procedure. A mode 5 call loads all records. For
 * each distinct year the task reads D:\SigFiles\<year>\<year>.txt into memory and works out a link
 * for each record of that year. It then collects the listed lines containing "_<link>_" and passes
 * them, with the record's LINK_SIGN, in a mode 6 call. Calls run one after another, and a year
 * whose text file is absent is skipped without any call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Utils;
using Allabex.Utilities;
using Allabex.TaskSchedulerService.Common;

namespace Allabex.Svod.DomainPresenters.Tasks;

/// <summary>
/// Поиск всех файлов для подписи
/// </summary>
[TaskScheduler(
    "FindSignFiles",
    "Поиск всех файлов для подписи",
    "Поиск всех файлов для подписи",
    new[] { typeof(IntervalTrigger) },
    false,
    Visible = false)
]
public class FindSignFiles : SvodSchedulerTask<TaskSchedulerServiceSettings>
{
    private readonly LoadDataProxy m_loadDataProxy;

    public FindSignFiles(SvodSchedulerTaskDeps<TaskSchedulerServiceSettings> deps,
        LoadDataProxy loadDataProxy) : base(deps)
    {
        m_loadDataProxy = loadDataProxy;
    }

    public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
    {
        const string basePath = @"D:\SigFiles\";
        LoadDataIdentifier identifier = new()
        {
            EntityID = nameof(FindSignFiles) + "Async",
            StoredProcedure = "dbo.rv_eds_sign_lost",
            StoredProcedureIntParams = new() { { "mode", 5 } }
        };

        var allSigFilesTable = await m_loadDataProxy.GetDataTableAsync(DataSource, identifier, cancellationToken, true).ConfigureAwait(false);
        var years = allSigFilesTable.AsEnumerable().Select(dr => dr["year"].ToString()).Distinct().ToList();

        foreach (var year in years)
        {
            // The filter is built by concatenating the year text, so a year value Y gives the
            // filter "year = Y" and the file path D:\SigFiles\Y\Y.txt.
            var sigRows = allSigFilesTable.Select("year = " + year);
            var txtFileName = Path.Combine(basePath, year, $"{year}.txt");

            if (File.Exists(txtFileName))
            {
                var lines = new List<string>();
                // The whole file is read line by line into a list, with the encoding taken from a
                // byte order mark when one is present and UTF-8 otherwise, so every record of the
                // year is matched against the same lines.
                using (var fileStream = new FileStream(txtFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan))
                {
                    using (var streamReader = new StreamReader(fileStream, Encoding.UTF8, true, 4096))
                    {
                        string line;
                        while ((line = await streamReader.ReadLineAsync()) != null)
                        {
                            lines.Add(line);
                        }
                    }
                }
                foreach (var dataRow in sigRows)
                {
                    string link = dataRow["LINK_SAVED_FORM"].ToString();
                    var linkSign = dataRow.GetValue<int>("LINK_SIGN");
                    string txtFilePath = dataRow.GetString("txt_file_path");
                    // When txt_file_path does not already contain "_<LINK_SAVED_FORM>_"
                    // (case-insensitive), the link is taken from the path's file name instead:
                    // after splitting it on '_', the section before the first non-integer section
                    // from index 1 on is used. For r_17_42_0503127_x.txt the sections 17, 42 and
                    // 0503127 parse as integers but x.txt does not, so link becomes 0503127, and
                    // the "0503" rule below moves it to 42. If every section parses, link stays
                    // LINK_SAVED_FORM.
                    if (txtFilePath.IndexOf("_" + link + "_", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        var pathParts = txtFilePath.Split('\\');
                        string res_ = pathParts[pathParts.Length - 1];
                        var sectionsRes = res_.Split('_').ToList();
                        for (int i = 1; i < sectionsRes.Count; i++)
                        {
                            if (!int.TryParse(sectionsRes[i], out _))
                            {
                                link = sectionsRes[i - 1];
                                // A form code with no section before it names no saved form,
                                // so the saved form's own link is kept.
                                if (link.StartsWith("0503"))
                                {
                                    link = i > 1 ? sectionsRes[i - 2] : dataRow["LINK_SAVED_FORM"].ToString();
                                }
                                break;
                            }
                        }
                    }

                    // This match is ordinal and case-sensitive, unlike the test above, and the
                    // matching lines are turned into one string by the ToString(';') helper.
                    var paths = lines.Where(line => line.Contains("_" + link + "_", StringComparison.Ordinal)).ToString(';');
                    identifier = new LoadDataIdentifier
                    {
                        EntityID = nameof(FindSignFiles) + "Async",
                        StoredProcedure = "dbo.rv_eds_sign_lost",
                        StoredProcedureIntParams = new() { { "mode", 6 }, { "step", linkSign }},
                        StoredProcedureStringParams = new () { { "path", paths} }
                    };
                    // One mode 6 call is made per record, with LINK_SIGN passed as step, and the
                    // returned data set is not used.
                    await m_loadDataProxy.GetDataSetAsync(DataSource, identifier, cancellationToken).ConfigureAwait(false);
                }

            }
        }

    }
}
