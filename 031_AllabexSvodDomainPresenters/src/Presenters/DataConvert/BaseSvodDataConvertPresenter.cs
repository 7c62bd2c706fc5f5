/*
 * Runs a data conversion for a view as a background command and then, if the view asks for it,
 * converts the print templates of the forms that the conversion produced. Each run gets a new
 * Guid. That Guid is passed in the conversion description, attached to every per-form template
 * result and used to open the HTML protocol. So the model's Guid must be set before the command
 * starts and must not change until the protocol opens. Closing the presenter clears the stored
 * outcome info that is keyed by the model's key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.DataConvert;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.DataConvert;
using Allabex.Svod.Views.UI.DataConvert;

namespace Allabex.Svod.DomainPresenters.Presenters.DataConvert
{
	using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
	public class BaseSvodDataConvertPresenter<TViewInterface> : BaseSvodSimplePresenter<TViewInterface, SvodDataConvertModel>
		where TViewInterface : ISvodDataConvertBaseView
	{
		#region Методы

		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			View.ConvertData += View_Convert;
			View.OpenProtocol += View_OpenProtocol;
		}

		public override void UnsubscribeFromViewEvents()
		{
			View.ConvertData -= View_Convert;
			View.OpenProtocol -= View_OpenProtocol;
			// Unsubscribing goes in the reverse order of subscribing, so the base handlers are
			// removed last.
			base.UnsubscribeFromViewEvents();
		}

		public override Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			// Only these two relation IDs open the convert-settings presenters; any other ID is
			// handled by the base presenter.
			switch(selectingViewArgs.RelationID)
			{
				case "FORM_CONVERT_SETTINGS":
					return new Core.DomainControllers.Abstract.Select.SelectablePresenterKey(typeof(FormConvertSettingsPresenter));

				case "UNIDICT_CONVERT_SETTINGS":
					return new Core.DomainControllers.Abstract.Select.SelectablePresenterKey(typeof(UniDictConvertSettingsPresenter));
			}

			return base.GetSelectablePresenterKey(selectingViewArgs);
		}

		private void View_Convert(ISvodDataConvertBaseView sender, ConvertEventArgs args)
		{
			// The Guid is replaced on each conversion, so a later run reads and writes only its
			// own protocol and template results.
			SimpleModel.Guid = Guid.NewGuid();
			args.Description.Guid = SimpleModel.Guid;

			// If the view implements only the base interface, cView is null and the template stage
			// is skipped entirely.
			ISvodDataConvertView cView = View as ISvodDataConvertView;

			BeginBackgroundCommand("Конвертация данных...", BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
			{
				result = null;

				SimpleModel.Convert(bgHandler, args.Description);
				SimpleModel.ProcessConvertReport(bgHandler);

				DataSet forms = SimpleModel.Outcome.Data;

				if(cView != null)
				{
					// Template conversion needs the option turned on, both source folders set, and
					// a DICTIONARY_FORMS table in the outcome; if any of these is missing, only
					// the data conversion runs.
					if(cView.ConvertTemplates && !string.IsNullOrEmpty(cView.XltFolderPath) && !string.IsNullOrEmpty(cView.BasFolderPath) && forms.Tables.Contains("DICTIONARY_FORMS"))
					{
						DataTable formsTbl = forms.Tables["DICTIONARY_FORMS"];

						ModelUtils.ShowBgState(bgHandler, 0, "Конвертируем шаблоны...");

						// With no save folder chosen, converted templates are written under the
						// system temp path.
						string saveFolder = string.IsNullOrEmpty(cView.SaveFolderPath) ? Path.GetTempPath() : cView.SaveFolderPath;

						// The table's extended-property keys serve as the LINK_FORM values; their
						// values are never read.
						List<object> linkFormKeys = formsTbl.ExtendedProperties.Keys.OfType<object>().ToList();
						for(int i = 0; i < linkFormKeys.Count; i++)
						{
							ModelUtils.ShowBgState(bgHandler, 0, string.Format("Конвертируем шаблоны {0} из {1}...", i + 1, linkFormKeys.Count));

							object linkForm = linkFormKeys[i];
							// The key is formatted straight into the filter expression, and only
							// the first matching row is used.
							DataRow[] foundRows = formsTbl.Select(string.Format("[{0}] = {1}", "LINK_FORM", linkForm));
							if(foundRows.Length > 0)
							{
								DataRow formRow = foundRows[0];
								string printXLT = formRow["PRINT_XLT"].ToString();
								string printBAS = formRow["PRINT_BAS"].ToString();
								if(!string.IsNullOrEmpty(printXLT) && !string.IsNullOrEmpty(printBAS))
								{
									// The relative template name is kept here because printXLT is
									// about to be replaced by its full source path; the relative
									// name builds the save path and is the name stored in the
									// database.
									string localPrintXLT = printXLT;
									string localSavePath = Allabex.Core.Utils.PathHelper.Combine(PartCombineStrategy.BackTrim, saveFolder, localPrintXLT);

									printXLT = Allabex.Core.Utils.PathHelper.Combine(PartCombineStrategy.BackTrim, cView.XltFolderPath, printXLT);
									printBAS = Allabex.Core.Utils.PathHelper.Combine(PartCombineStrategy.BackTrim, cView.BasFolderPath, printBAS);

									string printErrorMessage = string.Empty;
									// errorID becomes nonzero only through a database save result.
									// Missing files and conversion failures are recorded with
									// errorID 0 and a message.
									int errorID = 0;
									if(!File.Exists(printXLT))
									{
										printErrorMessage = string.Format("Не найден файл {0}", printXLT);
									}
									else
										if(!File.Exists(printBAS))
										{
											printErrorMessage = string.Format("Не найден файл {0}", printBAS);
										}
										else
										{
											List<string[]> convertedTemplate;

											try
											{
												convertedTemplate = cView.ConvertTemplate(printXLT, printBAS, localSavePath);
											}
											catch(Exception ex)
											{
												convertedTemplate = null;
												printErrorMessage = ex.Message;
											}

											if(convertedTemplate != null)
											{
												if(cView.SaveToDB)
												{
													Utils.Structures.SvodSaveResult saveResult = ReportStructModel.SaveTemplate(bgHandler, localPrintXLT, convertedTemplate, SimpleModel.ConnectionSettings);

													// Example: ErrorID 0 records a success message
													// naming the template; any other ErrorID records the
													// save result's own message.
													printErrorMessage = saveResult.ErrorID == 0 ? String.Format("Успешное сохранение печатного шаблона {0}", localPrintXLT) : saveResult.PrintErrorMessage;
													errorID = saveResult.ErrorID;
												}
											}
											else
												if(string.IsNullOrEmpty(printErrorMessage))
												{
													printErrorMessage = "Не удалось сконвертировать шаблон (клиент)";
												}
										}

									// One result row is written per form that has both templates
									// named, even when the message is empty; linkForm must convert
									// to an integer.
									SaveDataModel.SaveFormConvertTemplateResult(bgHandler, DataSource, Convert.ToInt32(linkForm), errorID, printErrorMessage, SimpleModel.Guid);
								}
							}
						}
					}
				}

				return true;
			})).OnTerminate(s5 =>
			{
				View.DisposeTimer();
				OpenConvertProtocol();
				return 0;
			}).OnCompleted((sender2, e2) =>
			{
				View.DisposeTimer();
				OpenConvertProtocol();
				if(cView != null)
				{
					cView.ShowConvertReport(string.Empty);
				}
			}).OnFailed((s3, e3) =>
			{
				// A failed run only reports the error and does not open the protocol.
				View.DisposeTimer();
				Tasks.SaveAndShowSvodError(e3.Message, e3);
			}).OnProgress(OnProgress));
		}

		private void OpenConvertProtocol()
		{
			// The protocol presenter is looked up by the Guid of the current run.
			ShowHtmlPresenter showHtmlPresenter = this.ResolveSimplePresenter<ShowHtmlPresenter>("DATA_CONVERT", new ShowHtmlIdentifier
			{
				Guid = SimpleModel.Guid
			});
			showHtmlPresenter.BeginOpen();
		}

		private void View_OpenProtocol(ISvodDataConvertBaseView sender, OpenProtocolEventArgs args)
		{
		}

		public override void OnClosed()
		{
			base.OnClosed();
			// Runs after the base close.
			OutcomeInfoStorage.GetInstance(SimpleModel.Key).Remove(SimpleModel.Key);
		}

		#endregion
	}
}
