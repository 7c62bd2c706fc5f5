using System.Text;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's load print template request.
    /// </summary>
    public class LoadPrintTemplateEventArgs : EventArgs
    {
        /// <summary>
        /// What is loaded: the template, its procedure or both, and for which screen.
        /// </summary>
        public enum LoadType
        {
            Template,
            Templates,
            Designer,
            FormCheckSumsGrid,
            FormStats,
            FormReport,
            OpenInTM,
            OnlyTemplate,
            OnlyTemplateReferal,
            OnlyProcedure,
            Both
        }

        public string TemplateName { get; set; }

        public LoadPrintTemplateEventArgs.LoadType Type { get; set; }

        public int FormPrintLink { get; set; }

        public string Procedure { get; set; }

        public string ProcedureContent { get; set; }

        public StringBuilder TemplateContent { get; set; }

        public StringBuilder TemplateContentPg { get; set; }

        public string FileName { get; set; }
    }
}
