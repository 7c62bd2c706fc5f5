using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Options
{
    /// <summary>
    /// What the print options screen is opened for: the form (or print form) by its link, or the saved
    /// forms; what it is opened for (<see cref="Mode"/>); the table whose group is printed; the links of
    /// the objects (forms, imported saved forms) and the code of the schema of the output.
    /// </summary>
    public class PrintOptionsIdentifier : IOutcomeIdentifier
    {
        public PrintOptionsIdentifier()
        {
        }

        /// <param name="formLink">Link of the form (or of the print form) the options are of.</param>
        public PrintOptionsIdentifier(int formLink)
        {
            FormLink = formLink;
        }

        /// <param name="tableLink">Link of the table of the report printed alone (null: several reports, or none named).</param>
        public PrintOptionsIdentifier(int? tableLink)
        {
            TableLink = tableLink;
        }

        public PrintOptionsIdentifier(List<SavedFormOpenInfo> savedForms)
        {
            SavedForms = savedForms;
        }

        public PrintOptionsMode Mode { get; set; }

        /// <summary>Link of the form (or of the print form) the options are of.</summary>
        public int FormLink { get; set; }

        /// <summary>Link of the table of the report printed alone (null: not named).</summary>
        public int? TableLink { get; set; }

        /// <summary>The saved forms the options are of.</summary>
        public List<SavedFormOpenInfo> SavedForms { get; set; }

        /// <summary>The first of the saved forms (null: none).</summary>
        public SavedFormOpenInfo SavedForm => SavedForms?.FirstOrDefault();

        /// <summary>The table whose group of rows or columns is printed.</summary>
        public Allabex.Svod.Utils.Structures.TableDescriptionCollection.TableDescription ReportTableDescription { get; set; }

        /// <summary>Links of the objects (forms, imported saved forms) the options are of.</summary>
        public List<int> TreeLinks { get; set; }

        /// <summary>Code of the schema of the output.</summary>
        public string OutcomeSchemaID { get; set; }
    }
}
