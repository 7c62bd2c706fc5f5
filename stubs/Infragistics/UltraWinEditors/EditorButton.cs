// Stands in for Infragistics.Win.UltraWinEditors.EditorButton and its collection, event handler and arguments
// (Infragistics WinForms, commercial, not available here): a button inside an editor, shown as a small real
// Button docked at the editor's right edge.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class EditorButton
    {
        public EditorButton()
        {
        }

        public EditorButton(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public string Text { get; set; }

        public object Tag { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        public Appearance Appearance { get; set; }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public int Width { get; set; }

        /// <summary>Raised when the button is clicked.</summary>
        public event EditorButtonEventHandler Click;

        internal void OnClick(object editor)
        {
            var handler = Click;
            if (handler != null)
                handler(editor, new EditorButtonEventArgs(this, editor));
        }
    }

    public class EditorButtonsCollection : IEnumerable
    {
        private readonly List<EditorButton> m_buttons = new List<EditorButton>();
        private readonly UltraTextEditor m_owner;

        internal EditorButtonsCollection(UltraTextEditor owner)
        {
            m_owner = owner;
        }

        public int Count { get { return m_buttons.Count; } }

        public EditorButton this[int index] { get { return m_buttons[index]; } }

        public EditorButton this[string key] { get { return m_buttons.Find(b => b.Key == key); } }

        public void Add(EditorButton button)
        {
            m_buttons.Add(button);
            // The shown Button copies Text, Width and the image only here and never Visible or
            // Enabled, so later changes to the EditorButton don't show, unlike Infragistics, where
            // they take effect on the editor.
            var shown = new Button { Text = string.IsNullOrEmpty(button.Text) ? "..." : button.Text, Dock = DockStyle.Right, Width = button.Width > 0 ? button.Width : 22, Cursor = Cursors.Default };
            var image = button.Appearance == null ? null : button.Appearance.Image as System.Drawing.Image;
            if (image != null)
            {
                shown.Image = image;
                shown.Text = string.Empty;
            }
            shown.Click += (s, e) =>
            {
                button.OnClick(m_owner);
                m_owner.OnEditorButtonClick(button);
            };
            m_owner.Controls.Add(shown);
        }

        public EditorButton Add(string key)
        {
            var button = new EditorButton(key);
            Add(button);
            return button;
        }

        public IEnumerator GetEnumerator()
        {
            return m_buttons.GetEnumerator();
        }
    }

    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButton button, object context)
        {
            Button = button;
            Context = context;
        }

        public EditorButton Button { get; private set; }

        public object Context { get; private set; }
    }
}
