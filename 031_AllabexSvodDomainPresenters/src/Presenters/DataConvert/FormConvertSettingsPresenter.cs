/*
 * Edits the conversion settings for a form, with every load running as a background command that
 * reports back to the view when it is done. When a form is picked from the forms dictionary, its
 * header row, its tables and each table's columns are imported into the four tables of the model's
 * outcome DataSet. The imported rows are cross-linked through values taken from
 * SvodConstants.GetFakeLink. Two further view requests load the saved details or the conversion
 * script for a form link and hand the result back to the view.
 */
using Allabex.Core.Identifiers;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainModels.DataConvert;
using Allabex.Svod.Views.UI.DataConvert;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;

using Allabex.Core.Views.Events;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.DomainModels.Abstract;
using System.Data;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Utils;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.DataConvert
{
	using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
	public class FormConvertSettingsPresenter : BaseSvodSimplePresenter<IFormConvertSettingsView, FormConvertSettingsModel>
	{
		/// <summary>
		/// The base subscription runs first and the base unsubscription runs last, so the handlers
		/// are attached in the reverse order of their removal.
		/// </summary>
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			View.LoadFormConvertDetails += View_LoadFormConvertDetails;
			View.LoadFormConvertScript += View_LoadFormConvertScript;
		}

		public override void UnsubscribeFromViewEvents()
		{
			View.LoadFormConvertDetails -= View_LoadFormConvertDetails;
			View.LoadFormConvertScript -= View_LoadFormConvertScript;
			base.UnsubscribeFromViewEvents();
		}

		/// <summary>
		/// Every selection opened from this presenter goes to a DictionaryPresenter keyed by the
		/// relation ID of the request, and OnValuesSelected below receives the result.
		/// </summary>
		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			return new SelectablePresenterKey(typeof(DictionaryPresenter), selectingViewArgs.RelationID);
		}

		public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
		{
			string commandRelationId = modifyingContext.RelationID;

			// Only the "DICTIONARY_FORMS" relation is handled; any other relation ID falls through
			// and is ignored.
			switch (commandRelationId)
			{
				#region Добавление формы

				case "DICTIONARY_FORMS":
					{
						// Only the first selected entry is used, so a selection of several forms
						// adds just one, and an empty selection throws here before any background
						// work starts.
						int formLink = Convert.ToInt32(((Dictionary<string, object>)selectedValues[0])["LINK_FORM"]);
						BeginBackgroundCommand("Загрузка формы...",
							BghInViewContextBuilder.
								FromBackgroundCommand((BackgroundCommand)delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
	                                 {
										 result = null;

										 // Rows[0] assumes the form link resolves to a dictionary
										 // row; an empty result throws inside the background
										 // command and is reported through OnFailed.
										 DataRow dr = LoadDataModel2.GetDictForms(bgHandler, formLink, new LoadDataContext2(DataSource, false)).Rows[0];
										 DataSet dsTbls = LoadDataModel2.GetFormTablesAndColumns(bgHandler, formLink, new LoadDataContext2(DataSource, false));
										 DataSet ds = SimpleModel.Outcome.Data;
	                                     DataTable dt = ds.Tables[0];
										 // A form already present in table 0 is not imported a
										 // second time, yet the command still completes and
										 // AfterAddForm is still called.
										 if (dt.Select(string.Format("[{0}] = {1}", "LINK_FORM", formLink)).Length == 0)
	                                       {
											   DataRow forRow = DataSetUtils.ImportRow(dt, dr);
											   // The value made here is written to the form row,
											   // the conversion row and every table row, which ties
											   // all three to one form. For example, link F goes
											   // into tables 0, 1 and 2.
											   int linkconvertform = SvodConstants.GetFakeLink();
											   forRow["LINK_CONVERT_FORM"] = linkconvertform;

											   dt = ds.Tables[1];
											   DataRow cvrtRow = DataSetUtils.ImportRow(dt, dr);
											   cvrtRow["LINK_CONVERT_FORM"] = linkconvertform;
	                                            
	                                           foreach (DataRow tblRow in dsTbls.Tables[0].Rows)
	                                           {
	                                               object linktable = tblRow["LINK_TABLE"];
												   int linkconverttable = SvodConstants.GetFakeLink();
												   // Each table gets its own link, and its columns are
												   // matched on the source LINK_TABLE so that they
												   // receive this new link in table 3. A table with no
												   // columns still gets a row.
												   DataRow tbl = DataSetUtils.ImportRow(ds.Tables[2], tblRow);
												   tbl["LINK_CONVERT_TABLE"] = linkconverttable;
												   tbl["LINK_CONVERT_FORM"] = linkconvertform;

	                                               foreach(DataRow colRow in dsTbls.Tables[1].Select(string.Format("[{0}] = {1}", "LINK_TABLE", linktable)))
	                                               {
													   DataRow col = DataSetUtils.ImportRow(ds.Tables[3], colRow);
													   col["LINK_CONVERT_TABLE"] = linkconverttable;
													   col["LINK_CONVERT_COL"] = SvodConstants.GetFakeLink();
	                                               }
	                                           }
	                                       }
	                                       // The result is left null because the completion
	                                       // handler reads nothing from it; the rows were added to
	                                       // SimpleModel directly.
	                                       return true;
	                                   }).
								OnCompleted((OnCompletedCommand)delegate(object s2, CompleteState e2)
								{
									View.AfterAddForm(formLink);
								}).
								OnFailed((OnFailedCommand)delegate(object s2, Exception e2)
								{
									Tasks.SaveAndShowSvodError(e2.Message, e2);
								})
						);
						break;
					}

				#endregion
			}
		}

		void View_LoadFormConvertDetails(IFormConvertSettingsView sender, LoadFormConvertDetailsEventArgs args)
		{
			// The form link is copied out of the event arguments so that the background and
			// completion delegates use the same value.
			int formLink = args.FormLink;
				BeginBackgroundCommand("Загрузка настроек",
					BghInViewContextBuilder.
						FromBackgroundCommand((BackgroundCommand)delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
								{
									result = null;
									// The model fills its own data here, so the completion handler
									// only has to tell the view which form link to show.
									SimpleModel.LoadFormConvertDetails(bghandler, formLink);
									return true;
								}).
						OnCompleted((OnCompletedCommand)delegate(object s2, CompleteState e2)
		                                                                                    {
		                                                                                        View.AfterLoadFormConvertDetails(formLink);
		                                                                                    }).
						OnFailed((OnFailedCommand)delegate(object s3, Exception e3)
		                                          {
		                                              Tasks.SaveAndShowSvodError(e3.Message, e3);
		                                          })
								);
		}

		void View_LoadFormConvertScript(IFormConvertSettingsView sender, LoadFormConvertDetailsEventArgs args)
		{
			int formLink = args.FormLink;
			// The script is captured by both delegates: it is set on the background side and read
			// in OnCompleted, which relies on completion running only after a successful
			// background run. It stays null if loading fails.
			StringBuilder script = null;
			BeginBackgroundCommand("Загрузка настроек",
				BghInViewContextBuilder.
					FromBackgroundCommand((BackgroundCommand)delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
							{
								result = null;
								script = LoadDataModel2.LoadFormConvertScript(bghandler, formLink, new LoadDataContext2(DataSource, false));
								return true;
							}).
					OnCompleted((OnCompletedCommand)delegate(object s2, CompleteState e2)
									{
										View.AfterLoadFormConvertScript(args, script);
									}).
					OnFailed((OnFailedCommand)delegate(object s3, Exception e3)
									{
										Tasks.SaveAndShowSvodError(e3.Message, e3);
									})
							);
		}
	}
}
