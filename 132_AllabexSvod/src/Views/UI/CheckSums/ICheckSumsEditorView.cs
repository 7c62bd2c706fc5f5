/*
 * Declares the check sum editor's contract: events to copy, reorder, delete and modify the parts
 * of a rule, and a row code check whose answer the presenter returns through AfterValidateRowCode.
 */
using System.Collections.Generic;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// View of the check sums editor screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICheckSumsEditorView : IBaseSvodView
    {
        event ViewEventHandler<ICheckSumsEditorView, CopyCheckSumEventArgs> Copy;
        event ViewEventHandler<ICheckSumsEditorView, CopyCheckSumSidewallEventArgs> CopySidewall;
        event ViewEventHandler<ICheckSumsEditorView, ViewEventArgs<List<int>>> DeletePartItem;
        /// <summary>
        /// Up and Down share the byte and int pair type and differ only in the event raised.
        /// </summary>
        event ViewEventHandler<ICheckSumsEditorView, ViewEventArgs<byte, int>> Down;
        event ViewEventHandler<ICheckSumsEditorView, ModifyPartItemEventArgs> ModifyPartItem;
        event ViewEventHandler<ICheckSumsEditorView, ViewEventArgs<byte, int>> Up;
        event ViewEventHandler<ICheckSumsEditorView, ValidateRowCodeEventArgs> ValidateRowCode;

        /// <summary>
        /// Takes the result of a ValidateRowCode request, a row link and the TermControl that
        /// request carried, and returns an object to the caller.
        /// </summary>
        object AfterValidateRowCode(bool codeCorrect, int dictionRowLink, object termControl);
        void ErrorBox(string text, string text2);
    }
}
