/*
 * Handles the rows a user picks in a selection form and routes them by the relation ID of the
 * modifying context. One relation opens a second check-sum selection, which feeds back into this
 * method. Four relations export what was picked: check sums inside a form, check sums between
 * documents, dictionaries, and report forms. Each export goes to the temporary directory as SQL
 * scripts, runs the export model under the view context, gathers the file paths, and passes them
 * with a readable comment to the view. Export errors are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.AppUpdate;
using Allabex.Utilities;
using PathHelper = Allabex.Core.Utils.PathHelper;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate;
// SerializableDictionary<> of the selected rows (DictionaryList), not the one of Allabex.Utilities.Serialization
using Allabex.Core.Collections;

public partial class SvodUpdateManagerPresenter : BaseSvodPresenter<ISvodUpdateManagerView, SvodUpdateManagerModel>
{
	public override async Task OnValuesSelectedAsync(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, CancellationToken cancellationToken = default)
	{
		string relationID = modifyingContext.RelationID;
		// EXPORT_FORM skips every branch below and drops through to the form export at the end of
		// the method.
		if (!(relationID == "EXPORT_FORM"))
		{
			if (relationID == "KS_INSIDE_SELECT_FORM")
			{
				// Only the first selected row is read, so the selection must hold at least one
				// row, and its LINK_FORM must be a boxed int for the unboxing cast to succeed.
				CheckSumsIdentifier checkSumsIdentifier = new CheckSumsIdentifier("CHECK_SUMS_DOCUMENT_INSIDE", string.Empty, (int)selectedValues[0]["LINK_FORM"], null);
				// The new context uses the relation ID CHECK_SUMS_DOCUMENT_INSIDE and passes this
				// presenter and the current Current on. The next branch handles that relation and
				// reads its ExportKSEventArgs from Current.
				await m_checkSumsPresenterRunner.SelectAsync(new WinSelectModifyingContext("CHECK_SUMS_DOCUMENT_INSIDE", this, modifyingContext.Current), base.DataSource, "CHECK_SUMS_DOCUMENT_INSIDE", checkSumsIdentifier, FrameType.ResultTabWindow, null, null, new SelectViewState(new SelectFindContext
				{
					MultiSelect = true
				}), token: cancellationToken);
				return;
			}
			if (relationID == "CHECK_SUMS_DOCUMENT_INSIDE")
			{
				// Current must be an ExportKSEventArgs. Its flags are read while the identifier is
				// built, which happens before the try block, so a mismatch there is not handled by
				// the catch below.
				ExportKSEventArgs exportKSEventArgs = modifyingContext.Current as ExportKSEventArgs;
				// The cast needs DictionaryList to be a List<SerializableDictionary<string>>. Each
				// row gives one link, so three selected rows mean three links.
				List<int> exportLinks = ((List<SerializableDictionary<string>>)selectedValues).Select((SerializableDictionary<string> i) => (int)i["LINK_FORM"]).ToList();
				// Builds entries of the form "[CODE_year.MM.dd] NAME", joined by ", " after a
				// fixed prefix. The month and day are padded to two digits and the year is not
				// padded.
				string comment = "ВНКС: " + ((List<SerializableDictionary<string>>)selectedValues).Aggregate(string.Empty, delegate(string acc, SerializableDictionary<string> i)
				{
					DateTime dateTime = (DateTime)i["BEGIN_DATE"];
					string text = $"[{i["CODE"]}_{dateTime.Year}.{dateTime.Month:00}.{dateTime.Day:00}] {i["NAME"]}";
					return (acc.Length <= 0) ? text : (acc + ", " + text);
				});
				// Formular mode gets the same link list as both Links and FormLinks.
				CheckSumsExportIdentifier identifier = new CheckSumsExportIdentifier(CheckSumsExportMode.formular)
				{
					DirectotyToSave = Path.GetTempPath(),
					PackToArchive = false,
					SaveToSomeFiles = false,
					SaveToSqlScript = true,
					Links = exportLinks,
					FormLinks = exportLinks,
					DelSystemRules = exportKSEventArgs.DelSystemRules,
					DelUserRules = exportKSEventArgs.DelUserRules,
					ExportOnlyTitle = exportKSEventArgs.ExportOnlyTitle,
					DataSourceType = exportKSEventArgs.SourceType
				};
				// Filled inside the background delegate and read only after RunInViewContext has
				// completed.
				List<string> exportedFiles = new List<string>();
				try
				{
					// The delegate gets its progress reporter and token from the view-context
					// runner, not from this method's cancellationToken.
					await TaskBuilder.FromAsync(async delegate(IProgress<ProgressInfo> p, CancellationToken ct)
					{
						// The export model is resolved from the identifier built above, and its
						// data is loaded before Export2Async runs on that same instance.
						CheckSumsExportModel exportModel = await SvodStaticModelProvider.ResolveModelAsync<CheckSumsExportModel>(base.DataSource, identifier, ct);
						await exportModel.GetDataAsync(p, ct);
						foreach (string item in await exportModel.Export2Async(exportLinks, p, ct))
						{
							// Separators are trimmed from the returned name so that Path.Combine
							// does not see a rooted second path. A rooted path would make it drop
							// the temporary directory.
							string text = Path.Combine(identifier.DirectotyToSave, item.Trim('\\', '/'));
							// Renaming happens only when several links are exported. A single
							// export keeps the name the model gave it.
							if (exportLinks.Count > 1)
							{
								DateTime now = DateTime.Now;
								string sourceFile = text;
								// Drops the last four characters, which assumes each exported name
								// ends in ".sql", and appends hour, minute, second and milliseconds so
								// several exports in one run get distinct names. Example:
								// "C:\Temp\a.sql" at 14:05:00, 37 ms becomes "C:\Temp\a_140500037.sql".
								text = $"{sourceFile.Substring(0, sourceFile.Length - 4)}_{now.Hour:00}{now.Minute:00}{now.Second:00}{now.Millisecond:000}.sql";
								// Path.Combine returns text unchanged here, because text is
								// already rooted in the temporary directory.
								text = Path.Combine(identifier.DirectotyToSave, text);
								PathHelper.RenameFile(sourceFile, text);
							}
							exportedFiles.Add(text);
						}
					}).RunInViewContext(base.ViewContext, "Экспорт", null, null);
					// The view is called only when the export produced at least one file.
					if (exportedFiles.Count > 0)
					{
						await base.View.AddServerFileAsync(exportedFiles, comment, cancellationToken);
					}
				}
				catch (Exception ex)
				{
					// Any failure is logged against the data source and swallowed, including a
					// cancellation raised inside the export, so the method still completes
					// normally.
					ExceptionUtils.SaveError(base.DataSource, ex.Message, ex);
				}
				return;
			}
			if (relationID == "CHECK_SUMS_BETWEEN_DOCUMENT")
			{
				ExportKSEventArgs exportKSEventArgs = modifyingContext.Current as ExportKSEventArgs;
				// Between-document check sums are keyed by LINK_GROUP rather than LINK_FORM.
				List<int> exportLinks = ((List<SerializableDictionary<string>>)selectedValues).Select((SerializableDictionary<string> i) => (int)i["LINK_GROUP"]).ToList();
				string comment = "МДКС: " + ((List<SerializableDictionary<string>>)selectedValues).Aggregate(string.Empty, delegate(string acc, SerializableDictionary<string> i)
				{
					string text;
					// A row may have no BEGIN_DATE. In that case its entry is just "[CODE] NAME"
					// with no date suffix.
					if (Allabex.Utilities.Utils.IsNullOrDBNull(i["BEGIN_DATE"]))
					{
						text = $"[{i["CODE"]}] {i["NAME"]}";
					}
					else
					{
						DateTime dateTime = (DateTime)i["BEGIN_DATE"];
						text = $"[{i["CODE"]}_{dateTime.Year}.{dateTime.Month:00}.{dateTime.Day:00}] {i["NAME"]}";
					}
					return (acc.Length <= 0) ? text : (acc + ", " + text);
				});
				// CheckSumMatch mode sets only Links. FormLinks is left at whatever the identifier
				// defaults to.
				CheckSumsExportIdentifier identifier = new CheckSumsExportIdentifier(CheckSumsExportMode.checkSumMatch)
				{
					DirectotyToSave = Path.GetTempPath(),
					PackToArchive = false,
					SaveToSomeFiles = false,
					SaveToSqlScript = true,
					Links = exportLinks,
					DelSystemRules = exportKSEventArgs.DelSystemRules,
					DelUserRules = exportKSEventArgs.DelUserRules,
					ExportOnlyTitle = exportKSEventArgs.ExportOnlyTitle,
					DataSourceType = exportKSEventArgs.SourceType
				};
				List<string> exportedFiles = new List<string>();
				try
				{
					await TaskBuilder.FromAsync(async delegate(IProgress<ProgressInfo> p, CancellationToken ct)
					{
						CheckSumsExportModel exportModel = await SvodStaticModelProvider.ResolveModelAsync<CheckSumsExportModel>(base.DataSource, identifier, ct);
						await exportModel.GetDataAsync(p, ct);
						foreach (string item in await exportModel.Export2Async(exportLinks, p, ct))
						{
							string text = Path.Combine(identifier.DirectotyToSave, item.Trim('\\', '/'));
							if (exportLinks.Count > 1)
							{
								DateTime now = DateTime.Now;
								string sourceFile = text;
								// Same renaming as in the branch above: the four-character
								// extension is cut off, and a time-of-day suffix plus ".sql" is
								// appended.
								text = $"{sourceFile.Substring(0, sourceFile.Length - 4)}_{now.Hour:00}{now.Minute:00}{now.Second:00}{now.Millisecond:000}.sql";
								text = Path.Combine(identifier.DirectotyToSave, text);
								PathHelper.RenameFile(sourceFile, text);
							}
							exportedFiles.Add(text);
						}
					}).RunInViewContext(base.ViewContext, "Экспорт", null, null);
					if (exportedFiles.Count > 0)
					{
						await base.View.AddServerFileAsync(exportedFiles, comment, cancellationToken);
					}
				}
				catch (Exception ex)
				{
					ExceptionUtils.SaveError(base.DataSource, ex.Message, ex);
				}
				return;
			}
			if (relationID == "UNIDICT_TREE")
			{
				// Current must be an ExportDictionaryEventArgs. Its options are copied into the
				// identifier before the try block.
				ExportDictionaryEventArgs exportDictionaryEventArgs = modifyingContext.Current as ExportDictionaryEventArgs;
				List<int> exportLinks = ((List<SerializableDictionary<string>>)selectedValues).Select((SerializableDictionary<string> i) => (int)i["LINK_DICTION"]).ToList();
				// The prefix is singular for one dictionary and plural for more. Entries are
				// "[CODE] NAME" joined by ", ", with no date part.
				string comment = ((exportLinks.Count > 1) ? "Справочники: " : "Справочник: ") + ((List<SerializableDictionary<string>>)selectedValues).Aggregate(string.Empty, (string acc, SerializableDictionary<string> i) => acc + ((acc.Length > 0) ? ", " : string.Empty) + $"[{i["CODE"]}] {i["NAME"]}");
				// The CloseNotExistsRow option takes its value from CloseNotExistsDictionRow, and
				// CloseDate is passed along with it.
				UniDictExportIdentifier identifier = new UniDictExportIdentifier
				{
					DirectotyToSave = Path.GetTempPath(),
					PackToArchive = false,
					SaveToSomeFiles = false,
					SaveToSqlScript = true,
					Links = exportLinks,
					ExportOnlyStructure = exportDictionaryEventArgs.ExportOnlyStructure,
					ExportWithSettings = exportDictionaryEventArgs.ExportWithSettings,
					DelNotExistsRow = exportDictionaryEventArgs.DelNotExistsRow,
					CloseNotExistsRow = exportDictionaryEventArgs.CloseNotExistsDictionRow,
					CloseDate = exportDictionaryEventArgs.CloseDate,
					DataSourceType = exportDictionaryEventArgs.SourceType
				};
				List<string> exportedFiles = new List<string>();
				try
				{
					await TaskBuilder.FromAsync(async delegate(IProgress<ProgressInfo> p, CancellationToken ct)
					{
						UniDictExportModel exportModel = await SvodStaticModelProvider.ResolveModelAsync<UniDictExportModel>(base.DataSource, identifier, ct);
						await exportModel.GetDataAsync(p, ct);
						foreach (string item in await exportModel.Export2Async(exportLinks, p, ct))
						{
							string text = Path.Combine(identifier.DirectotyToSave, item.Trim('\\', '/'));
							if (exportLinks.Count > 1)
							{
								DateTime now = DateTime.Now;
								string sourceFile = text;
								// No second Path.Combine is needed, because sourceFile already
								// includes the temporary directory.
								text = $"{sourceFile.Substring(0, sourceFile.Length - 4)}_{now.Hour:00}{now.Minute:00}{now.Second:00}{now.Millisecond:000}.sql";
								PathHelper.RenameFile(sourceFile, text);
							}
							exportedFiles.Add(text);
						}
					}).RunInViewContext(base.ViewContext, "Экспорт", null, null);
					if (exportedFiles.Count > 0)
					{
						await base.View.AddServerFileAsync(exportedFiles, comment, cancellationToken);
					}
				}
				catch (Exception ex)
				{
					ExceptionUtils.SaveError(base.DataSource, ex.Message, ex);
				}
				return;
			}
			// Any other relation ID is ignored without any effect.
			return;
		}
		// From here on, Current must be an ExportFormEventArgs. Every selected row needs a
		// LINK_FORM int and a non-null BEGIN_DATE, because the date is unboxed without a null
		// check.
		ExportFormEventArgs exportFormEventArgs = modifyingContext.Current as ExportFormEventArgs;
		List<int> formExportLinks = ((List<SerializableDictionary<string>>)selectedValues).Select((SerializableDictionary<string> i) => (int)i["LINK_FORM"]).ToList();
		string formComment = ((formExportLinks.Count > 1) ? "Формы: " : "Форма: ") + ((List<SerializableDictionary<string>>)selectedValues).Aggregate(string.Empty, delegate(string acc, SerializableDictionary<string> i)
		{
			DateTime beginDate = (DateTime)i["BEGIN_DATE"];
			// The yyyy.MM.dd format pads the year to four digits. Otherwise it gives the same
			// shape as the check-sum comments.
			string text = $"[{i["CODE"]}_{beginDate:yyyy.MM.dd}] {i["NAME"]}";
			return (acc.Length <= 0) ? text : (acc + ", " + text);
		});
		// Every export option for the form comes from the event args, including ExportMaxFileCount
		// and the nested dictionary, EOD and check-sum flags. Only the target directory and the
		// SQL-script settings are fixed here.
		ReportFormExportIdentifier formIdentifier = new ReportFormExportIdentifier
		{
			DirectotyToSave = Path.GetTempPath(),
			PackToArchive = false,
			SaveToSomeFiles = false,
			SaveToSqlScript = true,
			Links = formExportLinks,
			ExportForm = exportFormEventArgs.ExportForm,
			ExportUniDictMode = exportFormEventArgs.ExportUniDictMode,
			ExportEOD = exportFormEventArgs.ExportEOD,
			ExportKS = exportFormEventArgs.ExportKS,
			CloseForm = exportFormEventArgs.CloseForm,
			ExportPeriod = exportFormEventArgs.ExportPeriod,
			ExportAttributeFilter = exportFormEventArgs.ExportAttributeFilter,
			ExportDefaultPrintSettings = exportFormEventArgs.ExportDefaultPrintSettings,
			ExportMaxFileCount = exportFormEventArgs.ExportMaxFileCount,
			DataSourceType = exportFormEventArgs.SourceType
		};
		List<string> formExportedFiles = new List<string>();
		try
		{
			await TaskBuilder.FromAsync(async delegate(IProgress<ProgressInfo> p, CancellationToken ct)
			{
				ReportFormExportModel exportModel = await SvodStaticModelProvider.ResolveModelAsync<ReportFormExportModel>(base.DataSource, formIdentifier, ct);
				await exportModel.GetDataAsync(p, ct);
				// Each returned name is processed the same way as in the other branches. The
				// export can return a different number of files than there are selected forms, and
				// all of them are collected.
				foreach (string item in await exportModel.Export2Async(formExportLinks, p, ct))
				{
					string text = Path.Combine(formIdentifier.DirectotyToSave, item.Trim('\\', '/'));
					if (formExportLinks.Count > 1)
					{
						DateTime now = DateTime.Now;
						string sourceFile = text;
						// With several forms, the timestamp suffix keeps names distinct between
						// runs. Files renamed within the same millisecond would get the same
						// suffix.
						text = $"{sourceFile.Substring(0, sourceFile.Length - 4)}_{now.Hour:00}{now.Minute:00}{now.Second:00}{now.Millisecond:000}.sql";
						PathHelper.RenameFile(sourceFile, text);
					}
					formExportedFiles.Add(text);
				}
			}).RunInViewContext(base.ViewContext, "Экспорт", null, null);
			if (formExportedFiles.Count > 0)
			{
				// All form files go to the view in one call, with a single combined comment.
				await base.View.AddServerFileAsync(formExportedFiles, formComment, cancellationToken);
			}
		}
		catch (Exception ex)
		{
			ExceptionUtils.SaveError(base.DataSource, ex.Message, ex);
		}
	}
}
