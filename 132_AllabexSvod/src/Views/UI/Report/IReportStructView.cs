/*
 * Declares how the report structure screen and its presenter talk: user actions arrive as events,
 * and the presenter answers through the methods. Several events have a callback of matching name
 * and type, such as LoadDictionaries with AfterLoadDictionaries and LoadPrintTemplate with
 * AfterLoadPrintTemplate.
 */
using System;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// View of the report struct screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportStructView : IBaseSvodView, ISelectedView, Allabex.Svod.Views.UI.Abstract.IActivateSaveButton
    {
        event ViewEventHandler<IReportStructView, DeleteTableFromReportStructEventArgs> DeleteTableFromReportStruct;
        event ViewEventHandler<IReportStructView, ForConvertTemplateEventArgs> ForConvertTemplate;
        event ViewEventHandler<IReportStructView, ViewEventArgs> Generate;
        /// <summary>
        /// Unlike most events here, this one and the two report lock events carry plain EventArgs,
        /// so handlers get only the sender.
        /// </summary>
        event ViewEventHandler<IReportStructView, EventArgs> LoadDataForNewTemplate;
        event ViewEventHandler<IReportStructView, ViewEventArgs> LoadDictionaries;
        event ViewEventHandler<IReportStructView, LoadFileEventArgs> LoadFile;
        event ViewEventHandler<IReportStructView, LoadPrintTemplateEventArgs> LoadPrintTemplate;
        event ViewEventHandler<IReportStructView, OpenReportFormCheckSumsEventArgs> OpenReportFormCheckSums;
        event ViewEventHandler<IReportStructView, OpenReportTableStructEventArgs> OpenReportTableStruct;
        event ViewEventHandler<IReportStructView, EventArgs> ReleaseReportLock;
        event ViewEventHandler<IReportStructView, ViewEventArgs> TrySave;
        event ViewEventHandler<IReportStructView, EventArgs> UpdateReportLock;

        void ActivateSaveButton();
        /// <summary>
        /// Dictionaries arrive as DataSets keyed by int; CreateNewTemplate takes a map of the same
        /// type.
        /// </summary>
        void AfterLoadDictionaries(SerializableDictionary<int, DataSet> dicts);
        /// <summary>
        /// Takes the same args type the LoadPrintTemplate event carries, so a handler can pass back
        /// the object the event was raised with.
        /// </summary>
        void AfterLoadPrintTemplate(LoadPrintTemplateEventArgs args);
        void ConvertTemplateWithInfo(DataSet data);
        void CreateNewTemplate(int printFormLink, SerializableDictionary<int, DataSet> dicts);
    }
}
