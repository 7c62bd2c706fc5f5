using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoControls
{
	/// <summary>
    /// Base class from which UpDown controls are derived.
	/// </summary>
	public abstract class MonoUpDownBase : MonoControl
	{
        #region Private members

        /// <summary>
        /// When true, Up and Down key presses in the text box step the value and are marked
        /// handled.
        /// </summary>
        private bool                    m_interceptArrowKeys	= true;
        /// <summary>
        /// Set by derived code before it changes the text itself, so that the next text change is
        /// not counted as a user edit.
        /// </summary>
        private bool                    m_changingText;
        private MonoLeftRightAlignment	m_upDownAlign			= MonoLeftRightAlignment.Right;
        private MonoBorderStyle         m_borderStyle			= MonoBorderStyle.Fixed3D;

		private EventHandler            TextChangedEvent;
		private EventHandler            UpButtonClickedEvent;
		private EventHandler            DownButtonClickedEvent;
        /// <summary>
        /// The child widget holds the text entry and both buttons. It is created once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly MonoUpDownBaseWidget   m_editorWithButtons;
        private Size                    autoScrollMargin;
        private Size                    autoScrollMinSize;
        private bool                    readOnly;
        private MonoHorizontalAlignment	textAlign;

		private const bool DefaultInterceptArrowKeys = true;
        /// <summary>
        /// Set when the text changes without ChangingText being set. ValidateEditText runs only
        /// while this is true.
        /// </summary>
        private bool                    userEdit;

		#endregion // Private members

		#region Constructor

        protected MonoUpDownBase()
        {
            // The handlers are attached before the widget is added, so no event from the widget is
            // missed.
            this.m_editorWithButtons = new MonoUpDownBaseWidget();
            this.m_editorWithButtons.UpButtonClicked += new EventHandler(this.UpButtonClickedHandler);
            this.m_editorWithButtons.DownButtonClicked += new EventHandler(this.DownButtonClickedHandler);
            this.m_editorWithButtons.TextChanged += new EventHandler(this.EditorWithButtonsTextChanged);
            this.m_editorWithButtons.TextBoxKeyDown += new MonoKeyEventHandler(this.OnTextBoxKeyDown);
            this.Add(m_editorWithButtons);
        }

		#endregion // Constructor

		#region Properties

		#region AutoScroll

		/// <summary>
		/// Gets and sets a value indicating whether the UpDownBase
		/// control resizes itself according to the font being used.
		/// </summary>
		public bool AutoScroll
		{
			// Always false, and the setter ignores the value.
			get { return false; }
			set {}
		}
		#endregion // AutoScroll

		#region AutoScrollMargin

		/// <summary>
		/// Gets and sets the size, in pixels, of the auto-scroll margin.
		/// </summary>
		public Size AutoScrollMargin
		{
            get { return this.autoScrollMargin; }
            set { this.autoScrollMargin = value; }
		}
		#endregion // AutoScrollMargin

		#region AutoScrollMinSize

		/// <summary>
		/// Gets and sets the minimum size of the auto-scroll region.
		/// </summary>
        public Size AutoScrollMinSize
		{
            get { return this.autoScrollMinSize; }
            set { this.autoScrollMinSize = value; }
		}

		#endregion // AutoScrollMinSize

		#region BorderStyle

		/// <summary>
		/// Gets or sets a value indicating the border style of the UpDownBase
		/// control.
		/// </summary>
		[
		DefaultValue(MonoBorderStyle.Fixed3D),
		DispId(-504)
		]
		public MonoBorderStyle BorderStyle
		{
			get
			{
				return this.m_borderStyle;
			}

			set
			{
                if (this.m_borderStyle == value)
                    return;
                this.m_borderStyle = value;
			}
		}
		#endregion // BorderStyle

		#region ChangingText

		/// <summary>
        /// Prevents UserEdit = true from being called
		/// </summary>
		protected bool ChangingText
		{
            get { return this.m_changingText; }
            set { this.m_changingText = value; }
		}

		#endregion // ChangingText

		#region CreateParams

		/// <summary>
		/// Gets the required creation parameters when the control handle is created.
		/// </summary>
		protected override MonoCreateParams CreateParams
		{
			// The link demand only takes effect when code access security is enforced. The getter
			// returns the base parameters unchanged.
			[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				return base.CreateParams;
			}
		}
		#endregion // CreateParams

		#region DefaultSize

		/// <summary>
		/// Gets the default size of the UpDownBase.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				// Default size: 120 pixels wide, with the current height as the preferred height.
				return new Size(120, PreferredHeight);
			}
		}
		#endregion // DefaultSize

		#region InterceptArrowKeys

		/// <summary>
		/// Indicates whether the user can use the UP ARROW and DOWN ARROW keys
		/// to select values.
		/// </summary>
		[
		DefaultValue(true),
		]
		public bool InterceptArrowKeys
		{
			get
			{
                return this.m_interceptArrowKeys;
			}

			set
			{
                this.m_interceptArrowKeys = value;
			}
		}
		#endregion // InterceptArrowKeys

		#region preferredHeight

		/// <summary>
		/// Gets the preferred height of the control.
		/// </summary>
		[Browsable(false)]
		public int PreferredHeight
		{
			get
			{
				// Preferred height is simply the current height. Setting Height to PreferredHeight
				// therefore leaves the size unchanged.
				return this.Height;
			}
		}
		#endregion // preferredHeight

		#region ReadOnly

		/// <summary>
		/// Gets or sets a value indicating if the text in the MonoUpDown control is read-only
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return this.readOnly; }
            set { this.readOnly = value; }
		}
		#endregion // ReadOnly

		#region Text

		/// <summary>
		/// Gets or sets the text specified for the MonoUpDown Control.
		/// </summary>
		[Localizable(true)]
        public override String Text
		{
			get
			{
                // The text lives in the child widget. This control stores no copy.
                return this.m_editorWithButtons.Text;
			}
			set
			{
                // Writing the widget's text raises its TextChanged event, which reaches
                // TextChanged subscribers through EditorWithButtonsTextChanged.
                this.m_editorWithButtons.Text = value;

                // suppress UserEdit = true;
                //
                this.ChangingText = false;

                // validate only if the user has edited the text
                if (UserEdit)
					ValidateEditText();
			}
		}
		#endregion // Text

		#region TextAlign

		/// <summary>
		/// Gets or sets the alignment of the text in the controlUpDownBase
		/// control.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(MonoHorizontalAlignment.Left)
		]
		public MonoHorizontalAlignment TextAlign
		{
			get
			{
                return this.textAlign;
			}

			set
			{
                this.textAlign = value;
			}
		}
		#endregion // TextAlign

		#region UpDownAlign

		/// <summary>
		/// Gets or sets whether the up-down buttons are aligned to the left or right of 
		/// the textbox.
		/// </summary>
		[
		DefaultValue(MonoLeftRightAlignment.Right),
		Localizable(true)
		]
		public MonoLeftRightAlignment UpDownAlign
		{
			get
			{
				return this.m_upDownAlign;
			}

			set
			{
                if (this.m_upDownAlign == value)
                    return;

                this.m_upDownAlign = value;
                this.Invalidate();
			}
		}
		#endregion // UpDownAlign

		#region UserEdit

		/// <summary>
		/// Gets or sets a value indicating if user has made edits to contents of text 
        /// box by typing
		/// </summary>
		protected bool UserEdit
		{
            get { return this.userEdit; }
            set { this.userEdit = value; }
		}

		#endregion // UserEdit


		#region UpButtonEnabled

		/// <summary>
		/// Gets or sets a value indicating if the Up button is enabled.
		/// </summary>
		public bool UpButtonEnabled
		{
			// Enabling or disabling a button maps to the widget's Sensitive flag.
			get { return this.m_editorWithButtons.UpButton.Sensitive; }
			set { this.m_editorWithButtons.UpButton.Sensitive = value; }
		}
		#endregion // UpButtonEnabled

		#region DownButtonEnabled

		/// <summary>
		/// Gets or sets a value indicating if the Down button is enabled.
		/// </summary>
		public bool DownButtonEnabled
		{
			get {  return this.m_editorWithButtons.DownButton.Sensitive; }
			set { this.m_editorWithButtons.DownButton.Sensitive = value; }
		}
		#endregion // DownButtonEnabled

        #endregion // Properties

		#region EventHandling



		/// <summary>
		///  Subscribe to this event if you want to know when the value set in
		///  the MonoUpDown control  has changed.
		/// </summary>
		public event EventHandler TextChanged
		{
	        add { this.TextChangedEvent += value; }
            remove { this.TextChangedEvent -= value; }
		}

		/// <summary>
		///  Subscribe to this event if you want to know when the up button
		///  has been clicked.
		/// </summary>
		public event EventHandler UpButtonClicked
		{
	        add { this.UpButtonClickedEvent+=value; }
            remove { this.UpButtonClickedEvent -= value; }
		}
		
		/// <summary>
		///  Subscribe to this event if you want to know when the down button
		///  has been clicked.
		/// </summary>
		public event EventHandler DownButtonClicked
		{
	        add { this.DownButtonClickedEvent+=value; }
            remove { this.DownButtonClickedEvent -= value; }
        }

        private void EditorWithButtonsTextChanged(object sender, EventArgs e)
        {
            // Subscribers receive the widget as the sender, together with fresh empty arguments.
            if (this.TextChangedEvent != null)
                this.TextChangedEvent(sender, new EventArgs());
        }

        private void UpButtonClickedHandler(object sender, EventArgs e)
        {
            // fire the event...
            //
            if (this.UpButtonClickedEvent != null)
                this.UpButtonClickedEvent(sender, e);
        }

        private void DownButtonClickedHandler(object sender, EventArgs e)
        {
            // fire the event...
            //
            if (this.DownButtonClickedEvent != null)
                this.DownButtonClickedEvent(sender, e);
        }

		#endregion // EventHandling

		#region Methods

		#region DownButton

		/// <summary>
		/// Decrements the MonoUpDown control value.
		/// </summary>
		public abstract void DownButton();
		#endregion // DownButton

		#region UpButton

		/// <summary>
		/// Increments the MonoUpDown control value.
		/// </summary>
		public abstract void UpButton();
		#endregion // UpButton

		#region UpdateEditText

		/// <summary>
		/// Updates the text displayed in the MonoUpDown control.
		/// </summary>
		protected abstract void UpdateEditText();
		#endregion // UpdateEditText

        #region OnEnabledChanged
        protected override void OnEnabledChanged(EventArgs e)
        {
            // The child widget is updated before the base handler raises EnabledChanged, so
            // subscribers see both in the same state.
            this.m_editorWithButtons.Enabled = this.Enabled;
            base.OnEnabledChanged(e);
        }

        #endregion // OnEnabledChanged

		#region OnChanged

		/// <summary>
        /// This method is invoked when the value in text area changes
		/// </summary>
        protected virtual void OnChanged(object source, EventArgs e)
        {
        }
		#endregion // OnChanged

		#region OnTextBoxKeyDown

		/// <summary>
        /// This method is invoked whenever a key down message is sent to the text box. 
		/// </summary>
		protected virtual void OnTextBoxKeyDown( object source, MonoKeyEventArgs e )
		{
			// Arrow keys are stepped even when a listener of the general KeyDown marks them
			// handled, because Handled is not checked here.
			this.OnKeyDown( e );

			if ( m_interceptArrowKeys ) 
			{
				// The whole KeyData is compared, so arrows pressed with a modifier key are not
				// stepped.
				if (e.KeyData == MonoKeys.Up )
				{
					UpButton();
					e.Handled = true;
				}
				else if ( e.KeyData == MonoKeys.Down ) 
				{
					DownButton();
					e.Handled = true;
				}
			}
			// Enter confirms typed text only. The KeyCode comparison means Enter is accepted with
			// or without modifiers.
			if ( e.KeyCode == MonoKeys.Enter && this.UserEdit ) 
			{
				ValidateEditText();
			}
		}
		#endregion // OnTextBoxKeyDown

		#region OnTextBoxKeyPress

		/// <summary>
		/// This method is invoked whenever a key press message is sent to the text box. 
		/// </summary>
		protected virtual void OnTextBoxKeyPress( object source, MonoKeyPressEventArgs e ) 
		{
			// Routes text box key presses through this control's own key press handling.
			this.OnKeyPress( e );
		}
		#endregion // OnTextBoxKeyPress

		#region OnTextBoxLostFocus

		/// <summary>
        /// Invoked when input focus is lost on the textbox.
		/// </summary>
		protected virtual void OnTextBoxLostFocus(object source, EventArgs e) 
		{
            // Leaving the text box validates only text the user typed.
            if (this.UserEdit)
                ValidateEditText();
        }
		#endregion // OnTextBoxLostFocus

		#region OnTextBoxResize

		/// <summary>
        /// Invoked when textbox resizes
		/// </summary>
		protected virtual void OnTextBoxResize(object source, EventArgs e)
		{
            // Keeps the control's height in line with its preferred height.
            Height = PreferredHeight;
        }
		#endregion // OnTextBoxResize

		#region OnTextBoxTextChanged

		/// <summary>
        /// The changes to text are either programmatic or triggered by the user. This
        /// method makes sure that this information is captured appropriately. Calls 
        /// method corrsponding to the inherited  implementations 
		/// </summary>
		protected virtual void OnTextBoxTextChanged(object source, EventArgs e)
		{
            // User didn't type in this case - just reset the flag
            //
            if (this.m_changingText)
                this.ChangingText = false;

            // User had typed in, so make sure user edits are given importance.
            //
            else
                this.UserEdit = true;

			// Let the appropriate inherited object do its part of OnTextChanged()
			//
			this.OnTextChanged(e);

            // bubble up the event
            //
            this.OnChanged(source, new EventArgs());
		}
		#endregion // OnTextBoxTextChanged

		#region OnFontChanged

		/// <summary>
		/// Called when the control's font has changed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
            // The height is set before the base handler runs, so FontChanged subscribers see the
            // final size.
            this.Height = PreferredHeight;
            base.OnFontChanged(e);
        }
		#endregion // OnFontChanged

		#region Select

		/// <summary>
		/// Selects a range of text in the text box portion of the control.
		/// </summary>
        public void Select(int start, int length)
        {
        }
		#endregion //Select

        #region ValidateEditText

		/// <summary>
        /// Code that needs to run in order to keep the display text and interval value consistent.
		/// </summary>
        protected virtual void ValidateEditText()
        {
        }
		#endregion // ValidateEditText
        #endregion // Methods

        internal void SetToolTip(MonoToolTip toolTip, string caption)
        {

        }
    }
}
