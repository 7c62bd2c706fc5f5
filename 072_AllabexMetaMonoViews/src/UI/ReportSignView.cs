/*
 * Lets the user pick one or more files, choose a report and optional budget and correspondent
 * entries, and send them to a primary-document service as one save item. Initialize, run from
 * Draw, builds the shared PrimaryServiceReportArguments that every later step fills in; the Load
 * handler wires the three dictionary fields, whose selections come back through the SetDictionary
 * methods. The file button collects paths into m_resultList, and btnSave_Click checks them: a
 * single path goes straight to the private RunSave, while several paths call Archive and raise
 * RunArchive. RunSave(string) takes an archive path and finishes with the same save steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.ReportManager;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ReportGenerator;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.SystemColors;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// Окно для сохранение отчетов на сервис первичных документов
    /// </summary>
    public partial class ReportSignView : ProgressPrimaryServiceView, IReportSignView
    {
        /// <summary>
        /// Save request shared by every method in the class; Initialize creates it, so the
        /// SetDictionary methods, RunSave and the clear-button delegates all expect Initialize to
        /// have run with a non-null outcome first.
        /// </summary>
        private Allabex.Core.DomainObjects.ReportManager.PrimaryServiceReportArguments m_primaryService;

        /// <summary>
        /// Holds the chosen files first, in dialog order, then any folders matched to chosen .htm
        /// or .html files, so index 0 is always a file the user picked and a count above one means
        /// the archive path is taken.
        /// </summary>
        private List<string> m_resultList; // коллекция отобранных файлов

        /// <summary>
        /// Set only for .htm or .html picks, from the lowercased path, so it is lower case; with
        /// several such files the last one wins, and it stays as before when none is chosen.
        /// </summary>
        private string m_archName; // наименование архива

        public ReportSignView()
        {
            // ScaleForm and SetPlatformSpecificFont run after InitializeComponent, so they work on
            // the control sizes and fonts the designer has already set.
            AutoScaleMode = Core.MonoControls.AutoScaleMode.None;
            InitializeComponent();
            FormUtils.ScaleForm(this);

            FormUtils.SetPlatformSpecificFont(this);
        }

        #region Implementation of IReportSignView

        /// <summary>
        /// Raised only from btnSave_Click, and only when more than one path is collected; the
        /// handler gets the file list, archive name and the current OutcomeInfo.
        /// </summary>
        public event EventHandler<ReportSignEventArgs> RunArchive;

        public override void Draw(IViewState viewState)
        {
            // Base drawing runs first so OutcomeInfo is in place before Initialize reads it.
            base.Draw(viewState);
            Initialize();
        }

        private void Initialize()
        {
            // The cast throws if the outcome is of another type; a null outcome returns early and
            // leaves m_primaryService unset along with the other setup.
            ReportSignOutcome outcome = (ReportSignOutcome) OutcomeInfo.Outcome;
            if (outcome == null)
            {
                return;
            }

            Icon = ResourceProvider.LoadIconFromImage("allabex");
            Text = @"Отчет";

            // Adds the folder button, the only way to fill the file field, since it is made
            // read-only below.
            MonoEditorButton openButton = new MonoEditorButton("folder_open")
            {
                Appearance = { Image = ResourceProvider.LoadImage("folder_open"), ImageHAlign = Core.MonoControls.MonoHAlign.Left }
            };
            openButton.Click += buttonOpenFile_Click;
            uteFile.ButtonsRight.Add(openButton);
            uteFile.ShowOverflowIndicator = true;
            // Report, budget and correspondent fields are read-only too, so their values come only
            // from dictionary selection, which keeps the text in step with the codes and links
            // stored in m_primaryService.
            uteFile.ReadOnly = true;
            uteReport.ReadOnly = true;
            uteBCorr.ReadOnly = true;
            uteCorr.ReadOnly = true;
            // File and report get required-field colours and bold labels, matching the two checks
            // btnSave_Click makes before saving.
            uteFile.Appearance.BackColor = KSColors.IsRequiredFieldColor;
            uteReport.BackColor = KSColors.IsRequiredFieldColor;
            label1.ForeColor = KSColors.IsRequiredFieldLabelColor;
            label2.ForeColor = KSColors.IsRequiredFieldLabelColor;
            label1.Font = new Font(label1.Font, FontStyle.Bold);
            label2.Font = new Font(label2.Font, FontStyle.Bold);

            // Both period bounds default to now; RunSave later sends their text, not their values.
            ksDateTimeEditor21.Value = DateTime.Now;
            ksDateTimeEditor22.Value = DateTime.Now;

            // Default code used when the outcome names no report; a later dictionary pick or a
            // title on the outcome replaces it.
            m_primaryService = new PrimaryServiceReportArguments {Code = "SQUERY_FILE"};
            // The two checks run in order and the title check wins. Example: LinkFile 5 and no
            // title gives text "Произвольный файл", VariantLink 5 and code SQUERY_FILE; LinkFile
            // 5, title "X" and Link 7 gives text "X", VariantLink 7 and the identifier's ObjCode.
            // With neither, VariantLink stays null and saving is blocked until a report is picked.
            if(outcome.LinkFile.HasValue)
            {
                uteReport.Text = "Произвольный файл";
                m_primaryService.VariantLink = outcome.LinkFile;
            }
            if (!string.IsNullOrEmpty(outcome.Title))
            {
                uteReport.Text = outcome.Title;
                // With a title from the outcome the report is fixed, so the field is disabled and
                // cannot be replaced from the dictionary.
                uteReport.Enabled = false;
                m_primaryService.VariantLink = outcome.Link;
                m_primaryService.Code = ((ReportSignIdentifier) OutcomeInfo.OutcomeIdentifier).ObjCode;
            }
        }

        /// <summary>
        /// Empty or null path is ignored. Otherwise the service name is just the file name part,
        /// e.g. "C:\tmp\rep.zip" gives "rep.zip", and the path becomes the item to upload before
        /// the common save steps run.
        /// </summary>
        public void RunSave(string pathArchive)
        {
            if (string.IsNullOrEmpty(pathArchive))
            {
                return;
            }

            m_primaryService.VariantName = Path.GetFileName(pathArchive);
            m_primaryService.FileInfo = new PrimaryServiceItem(pathArchive);
            RunSave();
        }

        /// <summary>
        /// Reads only the first record, so an empty list throws. Every call re-enables saving and
        /// overwrites code, link and text, so a record without CODE or LINK clears the earlier
        /// value rather than keeping it.
        /// </summary>
        public void SetDictionaryREPORT(List<Dictionary<string, object>> selectedRecords)
        {
            btnSave.Enabled = true;

            m_primaryService.Code = selectedRecords[0].ContainsKey("CODE")
                                        ? selectedRecords[0]["CODE"].ToString()
                                        : null;

            // Unboxing to int? works for a boxed int or null; a LINK held as another numeric type
            // would throw InvalidCastException.
            m_primaryService.VariantLink = selectedRecords[0].ContainsKey("LINK")
                                               ? (int?)selectedRecords[0]["LINK"]
                                               : null;

            uteReport.Text = selectedRecords[0].ContainsKey("NAME")
                                 ? selectedRecords[0]["NAME"].ToString()
                                 : string.Empty;

            // Moves input on past the report field once a choice is made.
            ControlUtils.FocusNextControl(uteReport);
        }

        /// <summary>
        /// Uses the first record only, so an empty list throws. The bcorr slot is replaced by a new
        /// list each call, so at most one budget link is kept; a record without LINK leaves it
        /// empty, dropping the earlier choice.
        /// </summary>
        public void SetDictionaryBCorr(List<Dictionary<string, object>> selectedRecords)
        {
            btnSave.Enabled = true;

            // CorrFields is created lazily and shared with SetDictionaryCorr, so budget and
            // correspondent entries sit side by side under their own keys.
            if (m_primaryService.CorrFields == null)
            {
                m_primaryService.CorrFields = new Dictionary<string, List<object>>();
            }
            m_primaryService.CorrFields["bcorr"] = new List<object>();

            if (selectedRecords[0].ContainsKey("LINK"))
            {
                m_primaryService.CorrFields["bcorr"].Add(selectedRecords[0]["LINK"]);
            }

            uteBCorr.Text = selectedRecords[0].ContainsKey("BCORR_BN")
                                ? selectedRecords[0]["BCORR_BN"].ToString()
                                : string.Empty;

            ControlUtils.FocusNextControl(uteBCorr);
        }

        /// <summary>
        /// Same steps as SetDictionaryBCorr but under the corr key and with the text taken from
        /// CORR_SNAME; it leaves the bcorr entry alone.
        /// </summary>
        public void SetDictionaryCorr(List<Dictionary<string, object>> selectedRecords)
        {
            btnSave.Enabled = true;

            if (m_primaryService.CorrFields == null)
            {
                m_primaryService.CorrFields = new Dictionary<string, List<object>>();
            }
            m_primaryService.CorrFields["corr"] = new List<object>();

            if (selectedRecords[0].ContainsKey("LINK"))
            {
                m_primaryService.CorrFields["corr"].Add(selectedRecords[0]["LINK"]);
            }

            uteCorr.Text = selectedRecords[0].ContainsKey("CORR_SNAME")
                                ? selectedRecords[0]["CORR_SNAME"].ToString()
                                : string.Empty;

            ControlUtils.FocusNextControl(uteCorr);
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// The dialog result is not checked; the method goes on only when FileNames has at least
        /// one entry, so an empty selection leaves the earlier list and field text as they were.
        /// </summary>
        private void buttonOpenFile_Click(object sender, MonoEditorButtonEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.ShowDialog(this);
            if (ofd.FileNames.Length == 0)
            {
                return;
            }
            btnSave.Enabled = true;

            // Folder lookup uses the first file's directory for every file, which matches a
            // selection made inside one folder.
            string directory = Path.GetDirectoryName(ofd.FileNames[0]);
            // A new list each time, so a second pick replaces the first instead of adding to it.
            m_resultList = new List<string>();
            m_resultList.AddRange(ofd.FileNames);

            foreach (var i in ofd.FileNames)
            {
                // Lowercasing makes the extension test cover ".HTM" and ".Html" as well.
                string ext = i.ToLower();
                if (Path.GetExtension(ext) == ".htm" || Path.GetExtension(ext) == ".html")
                {
                    m_archName = Path.GetFileNameWithoutExtension(ext);
                    // Collects sibling folders whose name starts with the file's base name, such
                    // as a page's companion folder. Example: "report.htm" gives pattern "report*",
                    // which matches "report_files" but also "report2"; any match raises the count
                    // above one and sends the save down the archive path.
                    var folders = Directory.GetDirectories(directory, string.Format("{0}*", Path.GetFileNameWithoutExtension(i)),
                                                           SearchOption.TopDirectoryOnly);
                    if (folders.Length > 0)
                    {
                        m_resultList.AddRange(folders);
                    }
                }
            }

            // One file shows its full path; several show a count such as "Отобрано:3". Folders
            // added above are not counted here, only dialog picks.
            if (ofd.FileNames.Length == 1)
            {
                uteFile.Text = ofd.FileNames[0];
            }
            else
            {
                int count = ofd.FileNames.Length;
                uteFile.Text = count == 0 ? "" : count == 1 ? "выбран 1 файл" : string.Format("Отобрано:{0}", count);
            }

            // Focus goes to the report field if no report is set yet, otherwise on to the budget
            // field.
            if (string.IsNullOrEmpty(uteReport.Text))
            {
                uteReport.Focus();
            }
            else
            {
                uteBCorr.Focus();
            }
        }

        /// <summary>
        /// Builds dictionary schemas for the report, budget and correspondent fields and attaches
        /// them. The clear delegates read m_primaryService when they run, not now, so it does not
        /// matter whether this handler runs before or after Draw.
        /// </summary>
        private void ReportSignView_Load(object sender, EventArgs e)
        {
            // Only NAME is shown in the report lookup, under a Russian caption.
            Dictionary<string, string> fields = new Dictionary<string, string>
            {
                {"NAME", "Наименование"}
            };

            // Passed as the SPParams object of the report lookup, alongside the stored procedure
            // name.
            SerializableStringDictionary param = new SerializableStringDictionary {{"cMode", "squery_list"}};

            //Параметры контролов
            var cs = new ControlSchema2
                         {
                             ControlDictionaryMethod = new Functions
                                                           {
                                                               Items =
                                                                   new[]
                                                                       {
                                                                           new Allabex.Core.DomainObjects.
                                                                               FunctionsFunction
                                                                           {
                                                                               // Report lookup calls getDict with a stored
                                                                               // procedure name, its parameters, Mode "0" and
                                                                               // CacheOff "true"; it sets no DictionaryCode, unlike
                                                                               // the other two schemas.
                                                                               Name = "getDict",
                                                                               Param =
                                                                                   new[]
                                                                                       {
                                                                                           new FunctionsFunctionParam
                                                                                               {
                                                                                                   Name = "SPName",
                                                                                                   Type = "string",
                                                                                                   Value =
                                                                                                       "dbo." +
                                                                                                       "report_eds_manage"
                                                                                               },
                                                                                           new FunctionsFunctionParam
                                                                                               {
                                                                                                   Name = "SPParams",
                                                                                                   Type = "string",
                                                                                                   ObjectValue =
                                                                                                       param
                                                                                               },
                                                                                           new FunctionsFunctionParam
                                                                                               {
                                                                                                   Name = "Mode",
                                                                                                   Type = "string",
                                                                                                   Value = "0"
                                                                                               },
                                                                                           new FunctionsFunctionParam
                                                                                               {
                                                                                                   Name = "CacheOff",
                                                                                                   Type = "string",
                                                                                                   Value = "true"
                                                                                               }
                                                                                       }
                                                                           }
                                                                       }
                                                           }
                         };


            // Budget lookup: getDict over DICTIONARY_BUDJET_EXP with the same column list for
            // dictionary and grid fields, an empty condition, Mode "0" and caching off.
            ControlSchema2 cs_bcorr = new ControlSchema2
                                          {
                                              DictionaryCode = "DICTIONARY_BUDJET_EXP",
                                              ControlDictionaryMethod = new Functions
                                                                            {
                                                                                Items =
                                                                                    new[]
                                                                                        {
                                                                                            new Allabex.Core.DomainObjects.
                                                                                                FunctionsFunction
                                                                                            {
                                                                                                Name = "getDict",
                                                                                                Param =
                                                                                                    new[]
                                                                                                        {
                                                                                                            new FunctionsFunctionParam
                                                                                                                {
                                                                                                                    Name =
                                                                                                                        "cDict",
                                                                                                                    Type =
                                                                                                                        "string",
                                                                                                                    Value =
                                                                                                                        "DICTIONARY_BUDJET_EXP"
                                                                                                                },
                                                                                                            new FunctionsFunctionParam
                                                                                                                {
                                                                                                                    Name =
                                                                                                                        "cDictFields",
                                                                                                                    Type =
                                                                                                                        "string",
                                                                                                                    Value =
                                                                                                                        "CCORR,CORR_NAME"
                                                                                                                },
                                                                                                            new FunctionsFunctionParam
                                                                                                                {
                                                                                                                    Name =
                                                                                                                        "cColFields",
                                                                                                                    Type =
                                                                                                                        "string",
                                                                                                                    Value =
                                                                                                                        "CCORR,CORR_NAME"
                                                                                                                },
                                                                                                            new FunctionsFunctionParam
                                                                                                                {
                                                                                                                    Name =
                                                                                                                        "cConditionCl",
                                                                                                                    Type =
                                                                                                                        "string",
                                                                                                                    Value =
                                                                                                                        ""
                                                                                                                }
                                                                                                            ,
                                                                                                            new FunctionsFunctionParam
                                                                                                                {
                                                                                                                    Name =
                                                                                                                        "Mode",
                                                                                                                    Type =
                                                                                                                        "string",
                                                                                                                    Value =
                                                                                                                        "0"
                                                                                                                }
                                                                                                            ,
                                                                                                            new FunctionsFunctionParam
                                                                                                                {
                                                                                                                    Name =
                                                                                                                        "CacheOff",
                                                                                                                    Type =
                                                                                                                        "string",
                                                                                                                    Value =
                                                                                                                        "true"
                                                                                                                }
                                                                                                        }
                                                                                            }
                                                                                        }
                                                                            },
                                              ControlLostFocusMethod = new Functions
                                                                           {
                                                                               Items =
                                                                                   new[]
                                                                                       {
                                                                                           new Allabex.Core.DomainObjects.
                                                                                               FunctionsFunction
                                                                                           {
                                                                                               // Lost-focus function named Valid, plus OpenCode
                                                                                               // CBACCOUNT in document settings; the correspondent
                                                                                               // schema below has the same two settings.
                                                                                               Name = "Valid"
                                                                                           }
                                                                                       }
                                                                           },
                                              DocumentSettings = new DocumentSettingsOutcome
                                                                     {
                                                                         OpenCode = "CBACCOUNT"
                                                                     }
                                          };

            // Correspondent lookup over DICTIONARY_CORR; unlike the budget schema it names no
            // field lists, only an empty condition, Mode "0" and caching off.
            ControlSchema2 cs_corr = new ControlSchema2
                                         {
                                             DictionaryCode = "DICTIONARY_CORR",
                                             ControlDictionaryMethod = new Functions
                                                                           {
                                                                               Items =
                                                                                   new[]
                                                                                       {
                                                                                           new Allabex.Core.DomainObjects.
                                                                                               FunctionsFunction
                                                                                           {
                                                                                               Name = "getDict",
                                                                                               Param =
                                                                                                   new[]
                                                                                                       {
                                                                                                           new FunctionsFunctionParam
                                                                                                               {
                                                                                                                   Name =
                                                                                                                       "cDict",
                                                                                                                   Type =
                                                                                                                       "string",
                                                                                                                   Value =
                                                                                                                       "DICTIONARY_CORR"
                                                                                                               },
                                                                                                           new FunctionsFunctionParam
                                                                                                               {
                                                                                                                   Name =
                                                                                                                       "cConditionCl",
                                                                                                                   Type =
                                                                                                                       "string",
                                                                                                                   Value =
                                                                                                                       ""
                                                                                                               }
                                                                                                           ,
                                                                                                           new FunctionsFunctionParam
                                                                                                               {
                                                                                                                   Name
                                                                                                                       =
                                                                                                                       "Mode",
                                                                                                                   Type
                                                                                                                       =
                                                                                                                       "string",
                                                                                                                   Value
                                                                                                                       =
                                                                                                                       "0"
                                                                                                               }
                                                                                                           ,
                                                                                                           new FunctionsFunctionParam
                                                                                                               {
                                                                                                                   Name
                                                                                                                       =
                                                                                                                       "CacheOff",
                                                                                                                   Type
                                                                                                                       =
                                                                                                                       "string",
                                                                                                                   Value
                                                                                                                       =
                                                                                                                       "true"
                                                                                                               }
                                                                                                       }
                                                                                           }
                                                                                       }
                                                                           },
                                             ControlLostFocusMethod = new Functions
                                                                          {
                                                                              Items =
                                                                                  new[]
                                                                                      {
                                                                                          new Allabex.Core.DomainObjects.
                                                                                              FunctionsFunction
                                                                                          {
                                                                                              Name = "Valid"
                                                                                          }
                                                                                      }
                                                                          },
                                             DocumentSettings = new DocumentSettingsOutcome
                                                                    {
                                                                        OpenCode = "CBACCOUNT"
                                                                    }
                                         };


            uteReport.Schema = cs;

            // Gives the report field an empty but non-null lost-focus function set, since cs
            // defines none.
            uteReport.Schema.ControlLostFocusMethod = new Functions();

            // Every field gets the enableclear attribute, paired with the clear delegate passed to
            // AddButtonDict just after.
            uteReport.Schema.Attributes = new SerializableDictionary<string, string>
            {
                {"enableclear", ""}
            };
            // Clearing the report also drops VariantLink and disables saving, matching the
            // "Выберите отчет" check in btnSave_Click.
            uteReport.AddButtonDict(delegate
            {
                uteReport.Text = string.Empty;
                m_primaryService.VariantLink = null;
                btnSave.Enabled = false;
            });
            uteReport.DictionaryName = @"Справочник отчетов";
            uteReport.VisibleFields = fields;
            // Schema, attributes, clear delegate and names are all set before Initialize, and the
            // DictionaryCallEvent subscription follows it; each of the three fields uses this
            // order and the same handler.
            uteReport.Initialize();
            uteReport.DictionaryCallEvent += DictionaryCallEventHandler;

            uteBCorr.Schema = cs_bcorr ;

            uteBCorr.Schema.Attributes = new SerializableDictionary<string, string>
            {
                {"enableclear", ""}
            };
            // Clearing the budget resets its list only if the key exists and leaves saving
            // enabled, since the budget is optional; the correspondent delegate below does the
            // same for its key.
            uteBCorr.AddButtonDict(delegate
            {
                uteBCorr.Text = string.Empty;
                if (m_primaryService.CorrFields != null && m_primaryService.CorrFields.ContainsKey("bcorr"))
                {
                    m_primaryService.CorrFields["bcorr"] = new List<object>();
                }
            });
            uteBCorr.Initialize();
            uteBCorr.DictionaryCallEvent += DictionaryCallEventHandler;

            uteCorr.Schema = cs_corr;

            uteCorr.Schema.Attributes = new SerializableDictionary<string, string>
            {
                {"enableclear", ""}
            };
            uteCorr.AddButtonDict(delegate
            {
                uteCorr.Text = string.Empty;
                if (m_primaryService.CorrFields != null && m_primaryService.CorrFields.ContainsKey("corr"))
                {
                    m_primaryService.CorrFields["corr"] = new List<object>();
                }
            });
            uteCorr.Initialize();
            uteCorr.DictionaryCallEvent += DictionaryCallEventHandler;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Checks run in order: files first, then report link, each focusing the missing field and
        /// showing an error box.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (m_resultList == null || m_resultList.Count == 0)
            {
                uteFile.Focus();
                ChooseBox.Show("Выберите файл", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);
                return;
            }

            if (!m_primaryService.VariantLink.HasValue)
            {
                uteReport.Focus();
                ChooseBox.Show("Выберите отчет", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);
                return;
            }

            // Several paths, meaning several files or a web page with its folder, go through
            // Archive and the RunArchive event instead of a direct save; with no subscriber the
            // click does nothing further. Example: "a.htm" plus folder "a_files" gives two paths
            // and ArchiveName "a".
            if (m_resultList.Count > 1)
            {
                if (RunArchive != null)
                {
                    Archive();
                    RunArchive(this, new ReportSignEventArgs
                                         {
                                             OutcomeInfo = OutcomeInfo,
                                             Files = m_resultList,
                                             ArchiveName = m_archName
                                         });
                }
                return;
            }

            // Exactly one path here, which is always a file because folders are only added next to
            // an .htm or .html file, making the count at least two.
            m_primaryService.VariantName = Path.GetFileName(m_resultList[0]);
            m_primaryService.FileInfo = new PrimaryServiceItem(m_resultList[0]);
            RunSave();
        }

        /// <summary>
        /// Common final steps for both entry points: VariantName and FileInfo must already be set
        /// by the caller.
        /// </summary>
        private void RunSave()
        {
            // Period is sent as the two editors' displayed text, start then end.
            m_primaryService.NoteDate = new[] {ksDateTimeEditor21.Text, ksDateTimeEditor22.Text};
            m_primaryService.Note = uteComment.Text;
            List<PrimaryServiceReportArguments> items = new List<PrimaryServiceReportArguments> {m_primaryService};
            // Cast throws if OutcomeInfo is not a PrimaryServiceOutcomeInfo. The comment goes both
            // into the item's Note and onto the outcome.
            var oi = (PrimaryServiceOutcomeInfo) OutcomeInfo;
            oi.Items = items;
            oi.Comment = uteComment.Text;
            oi.CallBack = "Meta.ReportSign.SaveBase";
            // Items are prepared before StartSaving begins; saving is then disabled so a second
            // click cannot start the same save again.
            Prepare(items);
            StartSaving();
            btnSave.Enabled = false;
        }

        private void SplitterClick(bool click)
        {
            Size = click
                       ? new Size(Size.Width, Size.Height - HeightProgressPanel - 1)
                       : new Size(Size.Width, Size.Height + HeightProgressPanel + 1);
        }
        #endregion

        private void ultraSplitter1_CollapsedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Any comment edit re-enables saving, so after one save the user can save again with new
        /// text; file and dictionary choices do the same.
        /// </summary>
        private void uteComment_ValueChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
    }
}
