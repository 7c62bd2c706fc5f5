/*
 * Bundles the arguments of a message box built from the MonoMessageBox types: text, caption,
 * buttons, icon, default button, options and help settings, plus a free-form Param and a Result
 * slot for the answer. The constructors chain, each adding one argument to the one before, so
 * every overload runs the parameterless one first. Options, HelpFilePath, HelpNavigator and
 * Keyword have no constructor argument and are set only through properties.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;
    using Allabex.Core.MonoControls;

    [Serializable]
    public class MessageBoxEventArgs : EventArgs
    {
        string _text;
        string _caption;
        MonoMessageBoxButtons _buttons;
        MonoMessageBoxIcon _icon;
        MonoMessageBoxDefaultButton _defaultButton;
        MonoMessageBoxOptions _options;
        string _helpFilePath;
        HelpNavigator _helpNavigator;
        string _keyword;

        /// <summary>
        /// A public field rather than a property; it holds any extra object and nothing in this
        /// class reads it.
        /// </summary>
        public object Param;

        // result
        MonoDialogResult _result;

        public MessageBoxEventArgs()
        { }

        public MessageBoxEventArgs(string text)
            : this()
        {
            this.Text = text;
        }

        public MessageBoxEventArgs(string text, string caption)
            : this(text)
        {
            this.Caption = caption;
        }

        public MessageBoxEventArgs(string text, string caption, MonoMessageBoxButtons buttons)
            : this(text, caption)
        {
            this.Buttons = buttons;
        }

        public MessageBoxEventArgs(string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon)
            : this(text, caption, buttons)
        {
            this.Icon = icon;
        }

        /// <summary>
        /// The fullest overload: new MessageBoxEventArgs("t", "c", b, i, d) runs the parameterless,
        /// one-, two-, three- and four-argument bodies in that order, then sets DefaultButton.
        /// </summary>
        public MessageBoxEventArgs(string text, string caption, MonoMessageBoxButtons buttons,
            MonoMessageBoxIcon icon, MonoMessageBoxDefaultButton defaultButton)
            : this(text, caption, buttons, icon)
        {
            this.DefaultButton = defaultButton;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        public MonoMessageBoxButtons Buttons
        {
            get { return _buttons; }
            set { _buttons = value; }
        }
        public MonoMessageBoxIcon Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        public MonoMessageBoxDefaultButton DefaultButton
        {
            get { return _defaultButton; }
            set { _defaultButton = value; }
        }
        public MonoMessageBoxOptions Options
        {
            get { return _options; }
            set { _options = value; }
        }
        public string HelpFilePath
        {
            get { return _helpFilePath; }
            set { _helpFilePath = value; }
        }
        public HelpNavigator HelpNavigator
        {
            get { return _helpNavigator; }
            set { _helpNavigator = value; }
        }
        public string Keyword
        {
            get { return _keyword; }
            set { _keyword = value; }
        }

        // result
        public MonoDialogResult Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public override string ToString()
        {
            // Shows only Text, and an empty string when Text is null.
            return string.Format("{0}", Text);
        }

    }
}
