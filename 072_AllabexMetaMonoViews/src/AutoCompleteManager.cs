/*
 * Keeps a per-editor close code and an optional DataView, and subscribes each registered
 * MonoTextEditor to key and text events. PreparePopupContainer reads both dictionaries to build a
 * KSAutoCompleteData grid for one editor, so an editor must be registered through
 * InitializeAutoComplete before a popup is prepared for it. The remaining helpers sort key events
 * into letters, digits, navigation keys and AutoCompleteAction commands.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.Views;
using Allabex.Core.Views.AutoComplete;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.DomainObjects;
using System.Drawing;

namespace Allabex.Meta.MonoViews
{
    public class AutoCompleteManager
    {
        private bool m_showPopup;
        private bool m_popupClosedBecauseOfEmpty;
        private bool m_ctrlSpace;
        private Point m_popupPosition;
        private int m_cursorPosition;

        private KSAutoCompleteData AutoComplete
        {
            get { return null; }
        }

        private Dictionary<MonoTextEditor, DataView> m_autoCompleteData = new Dictionary<MonoTextEditor, DataView>();
        private Dictionary<MonoTextEditor, string> m_closeCodes = new Dictionary<MonoTextEditor, string>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the same editor is registered twice, so each
        /// editor can be initialized only once.
        /// </summary>
        public void InitializeAutoComplete(MonoTextEditor ute, string closeCode)
        {
            m_closeCodes.Add(ute, closeCode);

            // Unsubscribing before subscribing keeps each handler attached exactly once, even if
            // the same handler is already on the editor.
            ute.KeyUp -= dropDownList_KeyUp;
            ute.KeyUp += dropDownList_KeyUp;
            ute.KeyDown -= dropDownList_KeyDown;
            ute.KeyDown += dropDownList_KeyDown;

            ute.TextChanged -= UteOnTextChanged;
            ute.TextChanged += UteOnTextChanged;
        }

        /// <summary>
        /// A null view is not stored, and the editor's data then comes from its own
        /// IAutoCompleteControl implementation. A duplicate editor throws at the Add before its
        /// close code is recorded.
        /// </summary>
        public void InitializeAutoComplete(MonoTextEditor ute, DataView data, string closeCode)
        {
            if (data != null)
            {
                m_autoCompleteData.Add(ute, data);
            }
            InitializeAutoComplete(ute, closeCode);
        }

        private void PreparePopupContainer(MonoTextEditor ute, bool resetFilter, int mCursorPosition)
        {
            var ac = new KSAutoCompleteData();
            // The indexer throws KeyNotFoundException for an editor that never went through
            // InitializeAutoComplete.
            ac.Initialize(ute, m_closeCodes[ute]);
            // A stored view is used only when the editor does not implement IAutoCompleteControl;
            // an implementing editor always supplies GetFilterData. An editor with neither fails
            // the cast with InvalidCastException.
            ac.DataSource = (m_autoCompleteData.ContainsKey(ute) && !(ute is IAutoCompleteControl))
                                ? m_autoCompleteData[ute]
                                : ((IAutoCompleteControl)ute).GetFilterData();
            ac.CursorPosition = mCursorPosition;
            ac.InitializeGrid(resetFilter);
        }
        
        private void UteOnTextChanged(object sender, EventArgs eventArgs)
        {
            
        }

        private void dropDownList_KeyDown(object sender, MonoKeyEventArgs e)
        {
        }

        private void dropDownList_KeyUp(object sender, MonoKeyEventArgs e)
        {
            // The handler does nothing unless the popup was closed because its list was empty.
            if (!m_popupClosedBecauseOfEmpty)
            {
                return;
            }
            if (e.KeyCode == MonoKeys.Back)
            {
            }
        }

        private bool AllowPopup(MonoTextEditor ute)
        {
            return false;
        }

        private bool IsAlphaNumeric(MonoKeyEventArgs e)
        {
            // Letters and the listed key values count only when neither Alt nor Control is held,
            // so Ctrl+A gives false here while Shift+A gives true.
            var cirillicALPHAs = !e.Alt && !e.Control && (e.KeyCode >= MonoKeys.A && e.KeyCode <= MonoKeys.Z
                || (e.KeyValue == 186 //":" інколи 186 = ж, - залежить від 
                    || e.KeyValue == 188 //"б"
                    || e.KeyValue == 190 //"ю"
                    || e.KeyValue == 219 //"х"
                    || e.KeyValue == 221 //"ь"
                    )
                || e.KeyValue == 222); //"э"

            var cirillicDIGITS = e.KeyCode >= MonoKeys.D0 && e.KeyCode <= MonoKeys.D9;

            var numpadDIGITS = e.KeyCode >= MonoKeys.NumPad0 && e.KeyCode <= MonoKeys.NumPad9;

            // Shift plus this key value is accepted whatever the state of Alt and Control.
            var shiftDash = e.Shift && e.KeyValue == 189;// знак подкреслення

            // Digits from the top row or the numpad count only with no modifier at all, so Shift+1
            // is not numeric.
            var isNumeric = !e.Alt && !e.Control && !e.Shift &&(cirillicDIGITS || numpadDIGITS);

            return cirillicALPHAs || isNumeric|| shiftDash;
        }

        private bool IsSpecialSymbols(char a)
        {
            return a == 95 /*(_)*/;
        }

        private void FireSelect()
        {
            AutoComplete.InsertText();
        }

        /// <summary>
        /// Only the four vertical navigation keys count as moves; Enter, Escape and Tab are handled
        /// by ConvertKeysToMoveCommand instead.
        /// </summary>
        private bool IsMoveKey(MonoKeys keyData)
        {
            return keyData == MonoKeys.Up || keyData == MonoKeys.Down || keyData == MonoKeys.PageUp ||
                   keyData == MonoKeys.PageDown;
        }

        /// <summary>
        /// The Shift|Tab case matches only when the key value carries the Shift modifier bits, so
        /// plain Tab maps to SelectFocusNext. Any key not listed maps to None.
        /// </summary>
        private AutoCompleteAction ConvertKeysToMoveCommand(MonoKeys keyData)
        {
            switch (keyData)
            {
                case MonoKeys.Enter:
                    return AutoCompleteAction.Select;
                case MonoKeys.Escape:
                    return AutoCompleteAction.Close;
                case MonoKeys.Tab:
                    return AutoCompleteAction.SelectFocusNext;
                case MonoKeys.Shift | MonoKeys.Tab :
                    return AutoCompleteAction.SelectFocusPrev;
                case MonoKeys.Up:
                    return AutoCompleteAction.Up;
                case MonoKeys.Down:
                    return AutoCompleteAction.Down;
                case MonoKeys.PageUp:
                    return AutoCompleteAction.PageUp;
                case MonoKeys.PageDown:
                    return AutoCompleteAction.PageDown;
                default:
                    return AutoCompleteAction.None;
            }
        }
    }
}
