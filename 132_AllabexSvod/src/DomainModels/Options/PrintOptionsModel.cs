using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.Options
{
    /// <summary>
    /// Print options of the saved forms: how a form is printed (as an HTML form or by a template) and
    /// the options the user chose for a print.
    /// </summary>
    public class PrintOptionsModel : BaseModel, ISimpleModel
    {
        public PrintOptionsModel(BaseModelDeps baseModelDeps)
            : base(baseModelDeps)
        {
            Outcome = new RelationalOutcome { Data = new DataSet() };
        }

        /// <summary>What the print options are opened for.</summary>
        public new PrintOptionsIdentifier Identifier => base.Identifier as PrintOptionsIdentifier;

        /// <summary>The options of the dialog: the options table first.</summary>
        public new RelationalOutcome Outcome
        {
            get => (RelationalOutcome)base.Outcome;
            set => base.Outcome = value;
        }

        /// <summary>The options table the user filled in (null: none).</summary>
        public DataTable OptionsTable => Outcome?.Data != null && Outcome.Data.Tables.Count > 0 ? Outcome.Data.Tables[0] : null;

        /// <summary>Links of the users (and groups) the options are sent to.</summary>
        public List<string> UsersLinks { get; set; }

        /// <summary>
        /// Keeps the users the user picked: <see cref="UsersLinks"/> are the model's own, so it holds them already.
        /// </summary>
        public void Store()
        {
        }

        /// <summary>Keeps the options as the defaults of the form.</summary>
        public ISaveResult Save(object saveParameters)
        {
            throw new NotSupportedException("Where and how the print options are kept is shown in no file.");
        }

        /// <summary>
        /// Whether the print settings <paramref name="nastr"/> mark the form as an HTML form.
        /// </summary>
        public static bool IsHtmlForm(DataSet nastr)
        {
            throw new NotSupportedException("The print setting that marks an HTML form is named in no file.");
        }

        /// <summary>
        /// Keeps the options <paramref name="printOptions"/> of the print of <paramref name="savedFormPrintInfo"/>.
        /// </summary>
        public static void SaveSettings(SavedFormPrintInfo savedFormPrintInfo, DataTable printOptions)
        {
            throw new NotSupportedException("Where and how the print options are kept is shown in no file.");
        }

        /// <summary>
        /// Content of the HTML template <see cref="SavedFormPrintInfo.TemplateName"/> of the saved form.
        /// </summary>
        public static string GetHtmlTemplateFileContent(IBackgroundHandler bgHandler, SavedFormPrintInfo savedFormPrintInfo)
        {
            throw new NotSupportedException("Where the HTML print templates are kept is shown in no file.");
        }
    }
}
