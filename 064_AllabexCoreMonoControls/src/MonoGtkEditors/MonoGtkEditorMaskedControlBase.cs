using System;
using System.Drawing;
using System.ComponentModel;
using System.Security.Permissions;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.MonoWinMaskedEdit;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    /// <summary>
    /// Base class for masked text editor controls with editor buttons.
    /// </summary>
    public abstract class MonoGtkEditorMaskedControlBase : MonoEditorButtonControlBase, ISupportInitialize
    {
        /// <summary>
        /// Must match the initializer of the autoSize field and DefaultValue(true) on AutoSize,
        /// because ShouldSerializeAutoSize compares against this constant.
        /// </summary>
        private const bool defaultAutoSize = true;

        private bool readOnly;
        private bool alwaysInEditMode;
        private bool inMouseDown;
        protected bool selectAllInGotFocus;
        internal readonly MaskedTextWidget editor;

        private MonoMaskedEditTabNavigation tabNavigation = MonoMaskedEditTabNavigation.NextSection;
        /// <summary>
        /// -1 means no selection is cached. ApplyCachedTextSelection restores the cache only when
        /// both start and length are 0 or more.
        /// </summary>
        private int cachedSelectionStart = -1;
        private int cachedSelectionLength = -1;

        #region Constructor

        protected MonoGtkEditorMaskedControlBase()
        {
            // The widget is created and its spin events wired before it is added, so clicks from
            // the first display reach the overridable handlers.
            editor = new MaskedTextWidget();

            editor.UpButtonClicked += new EventHandler(editor_UpButtonClicked);
            editor.DownButtonClicked += new EventHandler(editor_DownButtonClicked);
            editor.EntryKeyPress += EntryKeyPressEvent; // the entry consumes keys such as Enter

            // The initial text is set directly on the widget, without going through the Text
            // override or SetValue.
            editor.Text = "0";

            this.Add(editor);
        }

        public virtual string MaskInput
        {
            get { return editor.MaskInput; }
            set { editor.MaskInput = value; }
        }

        /// <summary>
        /// Occurs when DownButtonClicked is Clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void editor_DownButtonClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Occurs when UpButtonClicked is Clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void editor_UpButtonClicked(object sender, EventArgs e)
        {
        }

        public EventBoxButton AddButtonsRight(string resourceImage)
        {
            return editor.AddButtonsRight(resourceImage);
        }

        #endregion Constructor
        #region Propeties

        /// <summary>
        /// Gets or sets the currently selected text within the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get
            {
                return this.GetEditor().SelectedText;
            }
            set
            {
                if (value == this.GetEditor().SelectedText)
                    return;

                this.GetEditor().SelectedText = value;
            }
        }

        /// <summary>
        /// Gets or sets the starting point of the selected text in the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
        {
            get
            {
                MonoEditorWithMask editorLocal = this.GetEditor();

                // Outside edit mode the cached value is reported, which is -1 until a selection
                // has been cached.
                return editorLocal.IsInEditMode
                    ? editorLocal.SelectionStart
                    : this.cachedSelectionStart;
            }
            set
            {
                MonoEditorWithMask editorLocal = this.GetEditor();

                bool isInEditMode = editorLocal.IsInEditMode;

                int currentSelectionStart = isInEditMode
                    ? editorLocal.SelectionStart
                    : this.cachedSelectionStart;

                // Negative values are ignored, so this setter can never put the cache back to -1.
                // Setting the current value again does nothing.
                if (value == currentSelectionStart || value < 0)
                    return;

                if (isInEditMode)
                {
                    editorLocal.SelectionStart = value;
                }
                else
                {
                    this.cachedSelectionStart = value;
                    // An explicit selection cancels the pending select-all, so the cached
                    // selection is the one kept when focus arrives.
                    this.selectAllInGotFocus = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the length, in characters, of the editor's selected text.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
        {
            get
            {
                MonoEditorWithMask editorLocal = this.GetEditor();

                return editorLocal.IsInEditMode
                    ? editorLocal.SelectionLength
                    : this.cachedSelectionLength;
            }
            set
            {
                MonoEditorWithMask editorLocal = this.GetEditor();

                bool isInEditMode = editorLocal.IsInEditMode;

                int currentSelectionLength = isInEditMode
                    ? editorLocal.SelectionLength
                    : this.cachedSelectionLength;

                if (value == currentSelectionLength || value < 0)
                    return;

                if (isInEditMode)
                {
                    editorLocal.SelectionLength = value;
                }
                else
                {
                    this.cachedSelectionLength = value;
                    this.selectAllInGotFocus = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value which determines whether to allow value wrap when spinning when using the spin buttons.
        /// </summary>
        [DefaultValue(false)]
        public bool SpinWrap
        {
            get { return this.GetEditor().SpinWrap; }
            set
            {
                MonoEditorWithMask editorwithmask = this.GetEditor();

                if (value == editorwithmask.SpinWrap)
                    return;

                editorwithmask.SpinWrap = value;
            }
        }

        /// <summary>
        /// Returns the contents of the editor (the editor is in edit mode), or a formatted string representation of the data value (the editor is not in edit mode).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text
        {
            get
            {
                // Outside edit mode the text is formatted from the data value. In edit mode it is
                // the raw text with both prompt characters and literals included.
                if (!this.GetEditor().IsInEditMode)
                    return this.GetEditor().DataValueToText(this.GetValue(), this.GetOwner(), this);

                return this.GetEditor().GetText(MonoMaskMode.IncludeBoth);
            }
            set
            {
                if (this.GetEditor().IsInEditMode)
                {
                    this.GetEditor().SetText(value);
                }
                else
                {
                    // Re-arms select-all for the next focus. TextChanged is raised only in this
                    // non-editing branch.
                    this.selectAllInGotFocus = true;
                    this.SetValue(value);
                    OnTextChanged(new EventArgs());
                }
                // The widget text is overwritten in both branches, after the editor or value has
                // been updated.
                editor.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the editor's value may be interactively modified.
        /// </summary>
        public bool ReadOnly
        {
            get { return this.readOnly; }
            set
            {
                if (value == this.readOnly)
                    return;

                this.readOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is automatically resized to fit its contents.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get
            {
                return this.autoSize;
            }
            set
            {
                if (value == this.autoSize)
                    return;

                // The new size is applied immediately when the setting changes. Setting the same
                // value causes no resize.
                this.autoSize = value;
                this.AutoSizeControl();
            }
        }

        /// <summary>
        /// Gets or sets whether the editor is kept in edit mode.
        /// </summary>
        public bool AlwaysInEditMode
        {
            get { return this.alwaysInEditMode; }
            set
            {
                if (this.alwaysInEditMode == value)
                    return;

                this.alwaysInEditMode = value;

                // Switching on enters edit mode at once. Switching off does not leave edit mode;
                // the editor stays where it is.
                if (true == this.alwaysInEditMode)
                    this.EnterEditMode();

                MonoUIElement editorElement = this.GetUIElement();
                if (editorElement == null)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether Tab should move to the editor sections or to the next field.
        /// </summary>
        public MonoMaskedEditTabNavigation TabNavigation
        {
            get { return this.tabNavigation; }
            set
            {
                if (this.tabNavigation == value)
                    return;

                this.tabNavigation = value;
            }
        }

        /// <summary>
        /// Default <see cref="TabNavigation"/> value.
        /// </summary>
        protected virtual MonoMaskedEditTabNavigation DefaultTabNavigation
        {
            get { return MonoMaskedEditTabNavigation.NextSection; }
        }

        internal Color ImageTransparentColorResolved
        {
            get
            {
                return Color.Empty;
            }
        }

        /// <summary>
        /// Gets the state of the editor, whether is it readOnly, Enabled, Visible etc.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoMaskedEditState CurrentState
        {
            get { return this.GetEditor().CurrentState; }
        }

        /// <summary>
        /// Gets the Action Mappings to use.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object KeyActionMappings
        {
            get { return this.GetEditor().KeyActionMappings; }
        }

        /// <summary>
        /// Returns true while the control is being initialized.
        /// </summary>
        internal bool IsInitializing { get; private set; }

        /// <summary>
        /// Should always return true, because now we always are using editors
        /// </summary>
        protected bool SupportsEditorWithMask
        {
            get { return true; }
        }

        #endregion Properties
        #region Methods

        protected MonoEmbeddableEditorButtonBase InternalEditor
        {
            get
            {
                return this.GetEditor();
            }
        }

        protected MonoEmbeddableEditorOwnerBase EditorOwner
        {
            get
            {
                return this.GetOwner();
            }
        }

        protected internal abstract MonoEditorWithMask GetEditor();

        protected internal abstract Allabex.Core.MonoControls.MonoWinMaskedEdit.MonoMaskMode GetMaskDisplayMode();

        protected internal abstract bool GetNullable();

        protected internal abstract string GetNullText();

        protected internal abstract object GetValue();

        protected internal abstract void SetValue(string newVal);

        protected internal abstract MonoUIElement GetUIElement();

        internal abstract bool ShouldAutoSizeHeight(out int height);

        protected internal abstract MonoEmbeddableEditorOwnerBase GetOwner();


        internal abstract bool EnterEditMode();

        #region ResetReadOnly

        /// <summary>
        /// Resets the ReadOnly property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetReadOnly()
        {
            // Goes through the property setter, so setting a value that is already false does
            // nothing.
            this.ReadOnly = false;

            MonoUIElement editorElement = this.GetUIElement();
            if (editorElement == null)
                return;
        }

        /// <summary>
        /// Returns true if the ReadOnly property should be serialized.
        /// </summary>
        /// <returns>True if the ReadOnly property should be serialized.</returns>
        protected bool ShouldSerializeReadOnly()
        {
            return this.ReadOnly;
        }
        #endregion ResetReadOnly

        #region ResetAutoSize

        /// <summary>
        /// Resets the AutoSize property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAutoSize()
        {
            // Writes the field directly and bypasses the AutoSize setter, so no resize happens
            // here.
            this.autoSize = defaultAutoSize;

            MonoUIElement editorElement = this.GetUIElement();
            if (editorElement == null)
                return;
        }

        /// <summary>
        /// Returns true if the AutoSize property should be serialized.
        /// </summary>
        /// <returns>True if the AutoSize property should be serialized.</returns>
        protected bool ShouldSerializeAutoSize()
        {
            return this.autoSize != defaultAutoSize;
        }
        #endregion ResetAutoSize

        #region ResetAlwaysInEditMode

        /// <summary>
        /// Resets the AlwaysInEditMode property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAlwaysInEditMode()
        {
            this.AlwaysInEditMode = false;
        }

        /// <summary>
        /// Returns true if the ResetAlwaysInEditMode method should be called.
        /// </summary>
        /// <returns>True if the ResetAlwaysInEditMode method should be called.</returns>
        protected bool ShouldSerializeAlwaysInEditMode()
        {
            return this.AlwaysInEditMode;
        }
        #endregion ResetAlwaysInEditMode

        #region ResetTabNavigation
		
        /// <summary>
        /// Resets the TabNavigation property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetTabNavigation()
        {
            this.TabNavigation = this.DefaultTabNavigation;
        }

        /// <summary>
        /// Returns true if the ResetTabNavigation method should be called.
        /// </summary>
        /// <returns>True if the ResetTabNavigation method should be called.</returns>
        protected bool ShouldSerializeTabNavigation()
        {
            return this.TabNavigation != this.DefaultTabNavigation;
        }
        #endregion ResetTabNavigation

        /// <summary>
        /// Selects the entire contents of the editor.
        /// </summary>
        public void SelectAll()
        {
            MonoEditorWithMask editorwithmask = this.GetEditor();

            // Focusing may begin edit mode. If the editor is still not editing after that, nothing
            // is selected.
            if (!editorwithmask.IsInEditMode)
                this.Focus();

            // Only allow this op if the editor is in edit mode
            if (!editorwithmask.IsInEditMode)
                return;

            // Read while in edit mode, so the length includes mask literals. For example, "12/05"
            // selects 5 characters.
            string text = this.Text;

            if (text.Length == 0)
                return;

            this.SelectionStart = 0;
            this.SelectionLength = text.Length;
        }

        public virtual bool PerformAction(MonoMaskedEditAction actionCode, bool shift, bool control)
        {
            return this.GetEditor().PerformAction(actionCode, shift, control);
        }

        /// <summary>
        /// Copies highlighted text to the clipboard.
        /// </summary>
        public void Copy()
        {
            // Clipboard operations are no-ops outside edit mode.
            if (!this.GetEditor().IsInEditMode)
                return;

            this.GetEditor().Copy();
        }
        /// <summary>
        /// Cuts the selected text and moves it to the Clipboard.
        /// </summary>
        public void Cut()
        {
            if (!this.GetEditor().IsInEditMode)
                return;

            this.GetEditor().Cut();
        }

        /// <summary>
        /// Pastes the contents of the Clipboard.
        /// </summary>
        public void Paste()
        {
            if (!this.GetEditor().IsInEditMode)
                return;

            this.GetEditor().Paste();
        }

        #region AutoSizeControl

        private bool autoSize = true;

        /// <summary>
        /// Resizes the control if it can.
        /// </summary>
        protected internal virtual void AutoSizeControl()
        {
            // Only autoSize if the control is actually auto-sizeable
            int height;
            // The derived class decides both whether to size and to what height. Position and
            // width are kept.
            if (!this.ShouldAutoSizeHeight(out height))
                return;

            this.SetBounds(this.Left, this.Top, this.Width, height, MonoBoundsSpecified.Height);
        }

        private void ApplyBoundsConstraints(ref Size proposedSize)
        {
            // Apply the MinimumSize and MaximumSize
            Size minimumSize = this.MinimumSize;
            Size maximumSize = this.MaximumSize;

            // A maximum of 0 means unbounded. For example, with minimum height 20, maximum 0 and
            // proposed 10, the result is 20.
            if (maximumSize.Width == 0)
                maximumSize.Width = int.MaxValue;

            if (maximumSize.Height == 0)
                maximumSize.Height = int.MaxValue;

            // The minimum is applied after the maximum, so the minimum wins when the two conflict.
            proposedSize.Width = Math.Max(minimumSize.Width, Math.Min(proposedSize.Width, maximumSize.Width));
            proposedSize.Height = Math.Max(minimumSize.Height, Math.Min(proposedSize.Height, maximumSize.Height));
        }
        #endregion AutoSizeControl

        void ISupportInitialize.BeginInit()
        {
            // The flag is set before OnBeginInit and cleared before OnEndInit, so the end hook
            // already sees initialization as finished.
            this.IsInitializing = true;

            this.OnBeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            this.IsInitializing = false;

            this.OnEndInit();
        }

        protected virtual void OnBeginInit()
        {
        }

        protected virtual void OnEndInit()
        {
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // The widget's enabled state is synced before the base class raises EnabledChanged.
            editor.Enabled = Enabled;
            base.OnEnabledChanged(e);

            // Disabling forces the editor out of edit mode. Re-enabling restores edit mode only
            // when AlwaysInEditMode is set.
            if (!this.Enabled && this.GetEditor().IsInEditMode)
            {
                this.GetEditor().ExitEditMode(false, true);
            }
            else if (this.Enabled && this.AlwaysInEditMode && !this.GetEditor().IsInEditMode)
            {
                this.EnterEditMode();
            }
        }

        /// <summary>
        /// Font changes of this control or its parent re-run auto-sizing, since the height can
        /// depend on the font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.AutoSizeControl();
        }

        protected override void OnParentFontChanged(EventArgs e)
        {
            base.OnParentFontChanged(e);
        }

        protected override void OnCreateControl()
        {
            // Edit mode is entered before the base class finishes creating the control.
            if (this.AlwaysInEditMode)
                this.EnterEditMode();

            base.OnCreateControl();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Save the validity of the width and height passed in. If it is not valid, we will compute it later.
            bool isProposedWidthValid = true;
            // A proposed width of 0 or 1 is treated as unconstrained. It becomes 2,000,000,000 and
            // is then cut down by MaximumSize.
            if (proposedSize.Width == 0 || proposedSize.Width == 1)
            {
                proposedSize.Width = 2000000000;
                isProposedWidthValid = false;
            }

            bool isProposedHeightValid = true;
            if (proposedSize.Height == 0 || proposedSize.Height == 1)
            {
                proposedSize.Height = 2000000000;
                isProposedHeightValid = false;
            }

            this.ApplyBoundsConstraints(ref proposedSize);

            // Start out with what we are given
            Size preferredSize = proposedSize;

            // An unconstrained width falls back to the current Width rather than the huge
            // placeholder.
            if (!isProposedWidthValid)
                preferredSize.Width = this.Width;

            // If we should override the height, make it what we think it should be
            int overriddenHeight;
            // The auto height is capped by the proposed height. Proposed 30 with auto 22 gives 22,
            // and an unconstrained proposal also gives 22.
            if (this.ShouldAutoSizeHeight(out overriddenHeight))
                preferredSize.Height = Math.Min(preferredSize.Height, overriddenHeight);
            else if (!isProposedHeightValid)
                preferredSize.Height = this.Height;

            // Apply the MinimumSize and MaximumSize to the height and width computed now.
            this.ApplyBoundsConstraints(ref preferredSize);

            return preferredSize;
        }

        protected override void OnEnter(EventArgs e)
        {
            // Select-all is skipped when focus comes from a mouse press, so the click's caret
            // placement is kept. The flag is cleared either way.
            if (this.selectAllInGotFocus &&
                !this.inMouseDown)
                this.SelectAll();

            this.selectAllInGotFocus = false;

            base.OnEnter(e);
        }

        protected override void OnMouseDown(MonoMouseEventArgs e)
        {
            // finally clears the flag even if a mouse-down handler throws, so later keyboard focus
            // still selects all.
            try
            {
                this.inMouseDown = true;
                base.OnMouseDown(e);
            }
            finally
            {
                this.inMouseDown = false;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Each visibility change re-arms select-all for the next focus.
            this.selectAllInGotFocus = true;
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, MonoBoundsSpecified specified)
        {
            int oHeight;
            // An auto-size height replaces any requested height on every bounds change, including
            // ones from the designer or a layout.
            if (this.ShouldAutoSizeHeight(out oHeight))
                height = oHeight;

            base.SetBoundsCore(x, y, width, height, specified);
        }

        internal void ApplyCachedTextSelection(MonoEmbeddableEditorBase editorwithmask, bool enteringEditMode)
        {
            // A null editor, or one without selectable text, leaves the cache untouched.
            if (null == editorwithmask || !editorwithmask.SupportsSelectableText)
                return;

            // Entering edit mode with a full cache restores it. Otherwise the editor's current
            // selection is captured, which the selection getters report while the control is not
            // editing.
            if (enteringEditMode &&
                this.cachedSelectionStart >= 0 && this.cachedSelectionLength >= 0)
            {
                editorwithmask.SelectionStart = this.cachedSelectionStart;
                editorwithmask.SelectionLength = this.cachedSelectionLength;
            }
            else
            {
                this.cachedSelectionStart = editorwithmask.SelectionStart;
                this.cachedSelectionLength = editorwithmask.SelectionLength;
            }
        }

        #endregion Methods
    }
}
