/*
 * Exports the rows picked in a selection window (forms, check-sum rules or dictionaries) to an SQL
 * script, or opens a nested selection first, depending on the relation ID of the modifying
 * context. Each export branch collects integer links from the selected rows and builds a display
 * name from their code, date and name columns. It then fills an export identifier from the event
 * args in modifyingContext.Current and runs ExportThroughCompilerAsync as a background task in the
 * view context. The files that export produces are handed to the view under that name.
 */
using System.Data;
using System.Windows;
using Allabex.Archiver.Interfaces;
using Allabex.Archiver.Standard.Zip;
using Allabex.Archiver.Standard.Zip.Base;
using Allabex.Core.Domain;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.ModelIdentifiers;
using Allabex.Core.DomainObjects.SelectContexts;
using Allabex.Core.Views.ViewStates;
using Allabex.Reports.Core.Data;
using ICSharpCode.SharpZipLib.Zip;
using Allabex.Archiver.Standard.Zip.Enums;
using Allabex.Security.Signing;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.MdxGenerate;
using Allabex.Svod.DomainObjects.FormGroups;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Excel;
using Allabex.Svod.DomainObjects.ModelIdentifiers.MdxGenerate;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Reports;
using Allabex.Svod.DomainObjects.TL;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionaries.UniDictExport;
using Allabex.Svod.DomainPresenters.Presenters.Dictionaries.UniDictImport;
using Allabex.Svod.DomainPresenters.Presenters.MdxGenerate;
using Allabex.Svod.DomainPresenters.Presenters.Reports;
using Allabex.Svod.Svod.DomainModels.Excel;
using Allabex.Svod.Utils.Avalon;
using Allabex.Svod.Utils.EpPlus;
using Allabex.Utilities.Extension;
using Allabex.Utilities.Http;
using Allabex.Web.Types;
using APosition = Allabex.Svod.DomainObjects.Position;
using Allabex.Core.Collections;
using Allabex.Svod.DomainObjects.Sql.Context;
using Allabex.Svod.Svod.DomainPresenters.Presenters.Excel;
using Allabex.Svod.Svod.DomainPresenters.Presenters.Pivot.Exporters;
using Allabex.Reports.DomainControllers;
using Allabex.Reports.DomainControllers.Excel;
using Allabex.Utilities.Serialization;

using Allabex.Svod.Utils.Utils;
using Allabex.Reports.DomainObjects.Excel;
using Microsoft.Win32;
using Allabex.Reports.Core;
using System.Data.SqlClient;
using Allabex.DbClient.SqlParsing;
using Allabex.Svod.Utils.Sql.Extensions;
using Allabex.Svod.Svod.Utils.Sql;
using Allabex.Utilities.Реестр;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.NewDataDistr;
using Allabex.Svod.DomainPresenters.Presenters.EOD.Constants;
using Allabex.Svod.DomainPresenters.Presenters.NewDataDistr;
using Allabex.Svod.Pages.EOD.Presenters;
using Allabex.Files.DomainObjects;
using Allabex.Svod.DomainModels.Colors;
using Allabex.Svod.Views.Printing;
using Allabex.Core.Converters;
using Allabex.Archiver.Standard.Enums;
using Allabex.Hyperlink;
using Allabex.Utils;
using Allabex.Svod.Pages.EOD.ModelIdentifiers;
using Allabex.Svod.Pages.EOD.Extensions;
using Allabex.Checks.Reports;
using Allabex.Utils.AutoCommit;
using Allabex.Svod.Venv;
using Allabex.Svod.Svod.DomainPresenters.Presenters.Pivot;
using Allabex.Svod.DomainPresenters.Presenters.PivotTable;
using Allabex.Svod.Svod.DomainPresenters.Presenters.Excel.Export;
using Allabex.Operativly.OfflineUpdate.EOD.Constants;
using Allabex.Operativly.OfflineUpdate.Standard.Constants;
using Allabex.Operativly.OfflineUpdate.Standard.Enums;
using Allabex.Operativly.OfflineUpdate.Standard.Extensions;
using Allabex.Operativly.OfflineUpdate.EOD.ModelIdentifiers;
using Allabex.Svod.Dictionaries.Используемые_РакурсыРену45;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Excel;
using Allabex.Svod.DomainModels.ModelIdentifiers;
using Allabex.Svod.Pages.EOD.Enums;
using Allabex.Svod.Pages.EOD.Presenters.FNSR;
using Allabex.Svod.Pages.EOD.Presenters.FNSR.Constants;
using Allabex.Svod.Pages.EOD.Views;
using JetBrains.Annotations;
using Allabex.Core.DomainControllers;
using Allabex.Reports.DomainControllers.Data;
using Allabex.Reports.DomainObjects.Data;
using System.Threading;
using Allabex.BankClient.Web.Presenters;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels.Abstract.EXCEL;
using Allabex.Core.Multithreading.ProgressInfoDescriptorGenerators.Presenters;
using Allabex.Hyperspace.Extension;
using Allabex.Reports.Config;
using Allabex.Reports.Core.DomainControllers;
using Allabex.Svod.Config;
using Allabex.Svod.DomainModels.CheckSums.CheckRules;
using Allabex.Svod.DomainModels.CheckSums.EOD.FormGroup;
using Allabex.Svod.DomainModels.CheckSums.RowGropup;
using Allabex.Svod.DomainModels.Contexts;
using Allabex.Svod.DomainModels.Dictionaries;
using Allabex.Svod.DomainModels.NewDataDistr;
using Allabex.Svod.DomainModels.Pivot;
using Allabex.Svod.DomainModels.Pivots;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.ModelIdentifiers;
using Allabex.Svod.DomainPresenters.Presenters.Pivot;
using Allabex.Svod.DomainPresenters.Presenters.Pivots;
using Allabex.Svod.DomainPresenters.Presenters.Update.ProgressReceiver;
using Allabex.Svod.Enums.Pivot;
using Allabex.Svod.Pages.EOD.DomainModels;
using Allabex.Svod.Pages.EOD.DomainPresenters;
using Allabex.Svod.Pages.EOD.Presenters.FNSR.CheckFnsr;
using Allabex.Svod.Pages.EOD.Presenters.FNSR.XMLGenerators;
using Allabex.Svod.Svod.DomainModels.Excel.Export;
using Allabex.Svod.Svod.DomainModels.Pivot.Rules;
using Allabex.Svod.Svod.DomainModels.Pivot.Rules.BSO;
using Allabex.Svod.Svod.DomainModels.Pivot.Rules.Format;
using Allabex.Svod.Svod.DomainPresenters.Presenters.Pivot.Exporters.Excel;
using Allabex.Svod.Utils.Cryptography;
using Allabex.Svod.Utils.Cryptography.Security.Signing;
using Allabex.Svod.Utils.Extension;
using Allabex.Svod.Utils.Pivot;
using Allabex.Svod.Utils.Pivot.Exportators.XMLV2.Converters;
using Allabex.Svod.Utils.Pivot.Exportators.XMLV2.Model;
using Allabex.Svod.Views.UI.AppUpdate;
using Allabex.Svod.Views.UI.Dictionaries.UniDictExport;
using Allabex.Svod.Views.UI.Dictionaries.UniDictImport;
using Allabex.Svod.Views.UI.Excel.Export;
using Allabex.Svod.Views.UI.MdxGenerate;
using Allabex.Svod.Views.UI.Pivot;
using Allabex.Svod.Views.UI.Pivot.Exportators;
using Microsoft.SqlServer.Management.Common;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Core.Views.Multithreading;
using Syncfusion.Data.Extensions;
using Syncfusion.Windows.Shared;
using Allabex.Svod.Views.UI.PivotTable;
using Allabex.Core.Domain.Application;
using System.IO.Compression;
using Allabex.Svod.Svod.Utils.Pivot.Exportators.XMLV2.Model;
using DocumentFormat.OpenXml.Wordprocessing;
using Allabex.Svod.DomainModels.PivotTable;
using System.Threading.Tasks;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.Utils.Enums;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Abstract.Frame;
using Panel = System.Windows.Controls.Panel;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
	/// <summary>
	/// Обновление приложения
	/// </summary>
	public partial class SvodUpdateManagerPresenter : BaseSvodPresenter<ISvodUpdateManagerView, SvodUpdateManagerModel>
	{
		
		#region Модифицирующие методы
		
		/// <summary>
		/// Entry point for a finished selection: RelationID names the list the rows came from, and
		/// selectedValues holds those rows as dictionaries keyed by column name. A RelationID that
		/// matches no case falls through the switch, and the method completes without doing
		/// anything.
		/// </summary>
		[ModifyingMethod]
		public async Task ExportDictionarySomethingAsync(BaseModifyingContext modifyingContext, DictionaryList selectedValues, CancellationToken cancellationToken)
		{
			// Each case casts Current to its own event-args type with "as". If Current is a
			// different type, the result is null, and reading its members in the identifier
			// initializer throws before the try block is reached.
			switch (modifyingContext.RelationID)
			{
				case "EXPORT_FORM" :
					{
						// ExportFormEventArgs carries the user's choices for the form export,
						// which are copied one to one into the identifier below.
						var modelArgs = modifyingContext.Current as ExportFormEventArgs;
					
						// Each selected row must carry an int LINK_FORM; a null or DBNull value
						// makes the unboxing cast throw.
						var links = selectedValues.Select(i => (int)i["LINK_FORM"]).ToList();
						// The prefix is plural only when more than one link was selected.
						// Aggregate joins each row's label with ", ", so rows A and B give "Формы:
						// [A_…] NameA, [B_…] NameB", and a single row gives "Форма: [A_…] NameA".
						// With no rows, the name is just the prefix.
						var  fileName = (links.Count > 1 ? "Формы: " : "Форма: ") +
						                selectedValues.Aggregate(string.Empty, (acc,i) =>
						                                                       {
							                                                       // BEGIN_DATE is required here: the direct cast
							                                                       // throws on DBNull, unlike the
							                                                       // CHECK_SUMS_BETWEEN_DOCUMENT branch below.
							                                                       var date = (DateTime)i["BEGIN_DATE"];
							                                                       // In this custom format the dots are literal, so the
							                                                       // label reads "[CODE_YYYY.MM.DD] NAME", with month
							                                                       // and day zero-padded to two digits.
							                                                       var name = $"[{i["CODE"]}_{date:yyyy.MM.dd}] {i["NAME"]}";

							                                                       // The separator goes in only after the first item,
							                                                       // so the joined string neither starts nor ends with
							                                                       // ", ".
							                                                       return acc.Length > 0 ? $"{acc}, {name}" : name;
						                                                       });

						// All four export branches share the same output settings: the temp
						// directory, no archive, a single file and an SQL script. Only the links
						// and the mode-specific flags differ.
						var exportIdentifier = new ReportFormExportIdentifier
						                       {
							                       DirectotyToSave = Path.GetTempPath(),
												   PackToArchive = false,
												   SaveToSomeFiles = false,
												   SaveToSqlScript = true, 
							                       Links = links,
							                       ExportForm = modelArgs.ExportForm,
							                       ExportUniDictMode = modelArgs.ExportUniDictMode,
							                       ExportEOD = modelArgs.ExportEOD,
							                       ExportKS = modelArgs.ExportKS,
							                       CloseForm = modelArgs.CloseForm,
							                       ExportPeriod = modelArgs.ExportPeriod,
							                       ExportAttributeFilter = modelArgs.ExportAttributeFilter,
							                       ExportDefaultPrintSettings = modelArgs.ExportDefaultPrintSettings,
							                       ExportMaxFileCount = modelArgs.ExportMaxFileCount,
							                       DataSourceType = modelArgs.SourceType,
												   
						                       };
						// ExportThroughCompilerAsync fills this list. It is read only after the
						// task has been awaited.
						var exportedFiles = new List<string>();
						// Any exception from the export or from handing the files to the view is
						// logged through ExceptionUtils.SaveError and not rethrown, so the
						// caller's await completes normally.
						try
						{
							// The export runs through TaskBuilder in ViewContext with the caption
							// "Экспорт". Its cancellation token comes from the builder; the
							// method's own cancellationToken is passed only to AddServerFileAsync.
							await TaskBuilder.FromAsync(async (progress, cancellation) => 
									await ExportThroughCompilerAsync(progress, exportIdentifier, exportedFiles, cancellation))
							                  .RunInViewContext(ViewContext, "Экспорт");

							// If the export produced no files, nothing is handed to the view and
							// no message is raised here.
							if (exportedFiles.Count > 0)
							{
								// The whole list is attached under one display name, the fileName
								// built above.
								await View.AddServerFileAsync(exportedFiles, fileName, cancellationToken);
							}
						}
						catch (Exception ex)
						{
							ExceptionUtils.SaveError(DataSource, ex.Message, ex);
						}
					}
					break;
				// This case exports nothing. It opens a second selection, of check-sum rules
				// inside one form, for the first selected row.
				case "KS_INSIDE_SELECT_FORM" :
					// Only selectedValues[0] is used, so any further selected rows are ignored.
					// The link is cast to int?, and the string.Empty argument sits between the
					// relation ID and the link.
					var exportLinksInside = new CheckSumsIdentifier(
					                                                "CHECK_SUMS_DOCUMENT_INSIDE", string.Empty, (int?)selectedValues[0]["LINK_FORM"]);

					// The modal selection gets a context whose relation ID is the same string as
					// the CHECK_SUMS_DOCUMENT_INSIDE case below, and it carries the current args
					// onward. Multi-select is switched on, so several rules can be picked.
					await m_checkSumsPresenterRunner.SelectAsync(
					                                             new WinSelectModifyingContext("CHECK_SUMS_DOCUMENT_INSIDE", this, modifyingContext.Current),
					                                             DataSource,
					                                             "CHECK_SUMS_DOCUMENT_INSIDE",
					                                             exportLinksInside,
					                                             FrameType.ModalFrame,
					                                             null,
					                                             null,
					                                             new SelectViewState(new SelectFindContext
					{
						MultiSelect = true
					}), cancellationToken: cancellationToken);

					break;
				// This case handles rule selections inside a form. Its args must be
				// ExportKSEventArgs, the same Current that the nested selection above passes
				// along.
				case "CHECK_SUMS_DOCUMENT_INSIDE" :
					{
						// The delete and title-only flags from these args choose what the external
						// check-sum export writes.
						var modelArgs = modifyingContext.Current as ExportKSEventArgs;
					
						// The rows are keyed by LINK_FORM here, as in the form export, and the
						// same list goes into both Links and FormLinks below.
						var links = selectedValues.Select(i => (int)i["LINK_FORM"]).ToList();
						// The "ВНКС: " prefix does not change with the row count, unlike the form
						// and dictionary branches.
						var  fileName = ( "ВНКС: " ) +
						                selectedValues.Aggregate(string.Empty, (acc,i) =>
						                                                       {
							                                                       var date = (DateTime)i["BEGIN_DATE"];
							                                                       // This builds the date from its parts, which gives
							                                                       // the same "YYYY.MM.DD" text as the format string
							                                                       // above whenever the year has four digits.
							                                                       var name = $"[{i["CODE"]}_{date.Year}.{date.Month:00}.{date.Day:00}] {i["NAME"]}";

							                                                       return acc.Length > 0 ? $"{acc}, {name}" : name;
						                                                       });

						// External mode is chosen for check sums inside a document, and FormLinks
						// is set only in this branch.
						var exportIdentifier = new CheckSumsExportIdentifier(CheckSumsExportMode.External)
											   {
												   DirectotyToSave = Path.GetTempPath(),
												   PackToArchive = false,
												   SaveToSomeFiles = false,
												   SaveToSqlScript = true, 
								                   Links = links,
												   FormLinks = links,
												   DelSystemRules = modelArgs.DelSystemRules,
												   DelUserRules = modelArgs.DelUserRules,
												   ExportOnlyTitle = modelArgs.ExportOnlyTitle,
												   DataSourceType = modelArgs.SourceType,
												   
											   };
						var exportedFiles = new List<string>();
						try
						{
							// This is the same background export and file hand-off as the form
							// branch, with the check-sum identifier.
							await TaskBuilder.FromAsync(async (progress, cancellation) => 
									await ExportThroughCompilerAsync(progress, exportIdentifier, exportedFiles, cancellation))
							                  .RunInViewContext(ViewContext, "Экспорт");

							if (exportedFiles.Count > 0)
							{
								await View.AddServerFileAsync(exportedFiles, fileName, cancellationToken);
							}
						}
						catch (Exception ex)
						{
							ExceptionUtils.SaveError(DataSource, ex.Message, ex);
						}
					}
					break;
				// This case handles check sums between documents. Its rows come from groups rather
				// than forms.
				case "CHECK_SUMS_BETWEEN_DOCUMENT" :
					{
						// The args type matches the inside-document branch, so both check-sum
						// modes read the same three flags.
						var modelArgs = modifyingContext.Current as ExportKSEventArgs;
					
						// LINK_GROUP must be an int in every row; these group links become Links,
						// and FormLinks is left unset.
						var links = selectedValues.Select(i => (int)i["LINK_GROUP"]).ToList();
						var  fileName = ( "МДКС: " ) +
						                selectedValues.Aggregate(string.Empty, (acc,i) =>
						                {
											// A row may lack BEGIN_DATE. A null or DBNull date
											// gives "[CODE] NAME" with no date part; otherwise the
											// label is "[CODE_YYYY.MM.DD] NAME", the same text as
											// the branch above.
											var name = Allabex.Utilities.Utils.IsNullOrDBNull(i["BEGIN_DATE"]) ? $"[{i["CODE"]}] {i["NAME"]}" :
											                                                        string.Format("[{0}_{1}.{2:00}.{3:00}] {4}", i["CODE"],
							                                                                         ((DateTime)i["BEGIN_DATE"]).Year,
							                                                                         ((DateTime)i["BEGIN_DATE"]).Month,
							                                                                         ((DateTime)i["BEGIN_DATE"]).Day, i["NAME"]); 
														  
							                            // The joining rule is identical to the other
							                            // branches, so mixed dated and undated rows still
							                            // read "X, Y".
							                            return acc.Length > 0 ? $"{acc}, {name}" : name;
						                            });

						// BetweenDocuments mode tells the check-sum export that the links are
						// groups; the rest of the settings mirror the external-mode branch.
						var exportIdentifier = new CheckSumsExportIdentifier(CheckSumsExportMode.BetweenDocuments)
						                       {
							                       DirectotyToSave = Path.GetTempPath(),
							                       PackToArchive = false,
							                       SaveToSomeFiles = false,
							                       SaveToSqlScript = true, 
							                       Links = links,
							                       DelSystemRules = modelArgs.DelSystemRules,
							                       DelUserRules = modelArgs.DelUserRules,
							                       ExportOnlyTitle = modelArgs.ExportOnlyTitle,
							                       DataSourceType = modelArgs.SourceType,
						                       };
						var exportedFiles = new List<string>();
						try
						{
							// This is the same background export as in the other branches. Any
							// failure is logged in the catch below, and the method does not
							// rethrow it.
							await TaskBuilder.FromAsync(async (progress, cancellation) => 
									await ExportThroughCompilerAsync(progress, exportIdentifier, exportedFiles, cancellation))
							                  .RunInViewContext(ViewContext, "Экспорт");

							if (exportedFiles.Count > 0)
							{
								await View.AddServerFileAsync(exportedFiles, fileName, cancellationToken);
							}
						}
						catch (Exception ex)
						{
							ExceptionUtils.SaveError(DataSource, ex.Message, ex);
						}
					}
					break;
				// This case exports universal dictionaries chosen in the dictionary tree.
				case "UNIDICT_TREE" :
					{
						// ExportDictionaryEventArgs decides whether only the structure is
						// exported, whether settings go with it, and how rows missing from the
						// source are handled.
						var modelArgs = modifyingContext.Current as ExportDictionaryEventArgs;
					
						// Each row must carry an int LINK_DICTION.
						var links = selectedValues.Select(i => (int)i["LINK_DICTION"]).ToList();
						// The label is built in one expression: "[CODE] NAME" with no date. For
						// example, dictionaries D1 and D2 give "Справочники: [D1] Name1, [D2]
						// Name2".
						var  fileName = (links.Count > 1 ? "Справочники: " : "Справочник: ") +
						                selectedValues.Aggregate(string.Empty, (acc,i) => $"{(acc.Length > 0 ? $"{acc}, " : string.Empty)}[{i["CODE"]}] {i["NAME"]}");

						// CloseNotExistsRow takes its value from the differently named
						// CloseNotExistsDictionRow on the args; CloseDate is copied as given.
						var exportIdentifier = new UniDictExportIdentifier
						                       {
							                       DirectotyToSave = Path.GetTempPath(),
							                       PackToArchive = false,
							                       SaveToSomeFiles = false,
							                       SaveToSqlScript = true, 
							                       Links = links,
							                       ExportOnlyStructure = modelArgs.ExportOnlyStructure,
							                       ExportWithSettings = modelArgs.ExportWithSettings,
							                       DelNotExistsRow = modelArgs.DelNotExistsRow,
							                       CloseNotExistsRow = modelArgs.CloseNotExistsDictionRow,
							                       CloseDate = modelArgs.CloseDate,
							                       DataSourceType = modelArgs.SourceType,
						                       };
						var exportedFiles = new List<string>();
						try
						{
							// This runs the dictionary export the same way as the other branches.
							// Files reach the view only when at least one was produced.
							await TaskBuilder.FromAsync(async (progress, cancellation) => 
									await ExportThroughCompilerAsync(progress, exportIdentifier, exportedFiles, cancellation))
							                  .RunInViewContext(ViewContext, "Экспорт");

							if (exportedFiles.Count > 0)
							{
								await View.AddServerFileAsync(exportedFiles, fileName, cancellationToken);
							}
						}
						catch (Exception ex)
						{
							ExceptionUtils.SaveError(DataSource, ex.Message, ex);
						}
					}
					// This break ends the last case. There is no default branch, so other relation
					// IDs are silently ignored.
					break;
			}
		}
	
		#endregion

	}
}
