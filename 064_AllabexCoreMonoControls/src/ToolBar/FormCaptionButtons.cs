/*
 * Bit flags for form caption buttons; each member holds its own bit, so Close | Maximize gives
 * 0x05.
 */
namespace Allabex.Core.MonoControls.ToolBar
{
    using Allabex.Core.MonoControls.Shared;
    using System;


    /// <summary> 
    /// FormCaption buttons            
    /// </summary>
    [Flags()]
    internal enum FormCaptionButtons
    {
        Close = 0x01,
        Minimize = 0x02,
        Maximize = 0x04,
        Restore = 0x08,
        ContextHelp = 0x10,
    }
}
