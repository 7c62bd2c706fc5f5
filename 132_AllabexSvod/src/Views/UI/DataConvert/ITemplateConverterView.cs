using System;
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// View of the template converter screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ITemplateConverterView : IView
    {
        event ViewEventHandler<ITemplateConverterView, EventArgs> Analyze;
        event ViewEventHandler<ITemplateConverterView, EventArgs> ConvertTemplates;

        string BasFolderPath { get; }
        System.Collections.Generic.IList<System.Data.DataRow> ConvertRows { get; }
        string SaveFolderPath { get; }
        bool SaveToDB { get; }
        string XltFolderPath { get; }

        void AfterAnalyze(DataTable dt);
        object ConvertTemplate(object row);
    }
}
