using System;
using System.Collections.Generic;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.EOD.SavedForm;

namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// View of the svod data convert screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodDataConvertView : ISvodDataConvertBaseView
    {
        event ViewEventHandler<ISvodDataConvertView, LoadConvertDataEventArgs> LoadConvertData;
        event ViewEventHandler<ISvodDataConvertView, OpenFormEventArgs> OpenForm;
        event ViewEventHandler<ISvodDataConvertView, OpenReportEventArgs> OpenReport;
        event ViewEventHandler<ISvodDataConvertView, EventArgs> OpenTemplateConverter;

        string BasFolderPath { get; }
        bool ConvertTemplates { get; }
        string SaveFolderPath { get; }
        bool SaveToDB { get; }
        string XltFolderPath { get; }

        void AfterLoadData(string eventName);
        List<string[]> ConvertTemplate(string printXLT, string printBAS, string localSavePath);
        void ShowConvertReport(string empty);
    }
}
