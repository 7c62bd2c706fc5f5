using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary._86N
{
    /// <summary>
    /// View of the OGS dictionary import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IOGSDictionaryImportView : IBaseSvodView
    {
        event ViewEventHandler<IOGSDictionaryImportView, EventArgs> FindXml;
        event ViewEventHandler<IOGSDictionaryImportView, EventArgs> ImportXml;
        event ViewEventHandler<IOGSDictionaryImportView, EventArgs> OpenUniDict;

        object ClearDict { get; }

        void AfterFindXml();
    }
}
