using System;
using System.ComponentModel;

using Allabex.Core.MonoControls.Shared;


namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// Base for text editors; holds appearance, length and read-only settings and raises
	/// TextChanged, ValueChanged and EditorButtonClick itself.
	/// </summary>
	public class MonoTextEditorControlBase : MonoEditorButtonControlBase
	{
		private bool _showOverflowIndicator = false;

		internal MonoAppearanceHolder controlAppearance;

        protected string textValue = string.Empty;

		int _maxLength = 0;

		private bool _readOnly = false;

		#region Appearance storage

		[DefaultValue(false)]
		public bool ShowOverflowIndicator
		{
			get { return this._showOverflowIndicator; }
			set { this._showOverflowIndicator = value; }
		}

		public virtual MonoAppearanceBase Appearance
		{
			get
			{
                // The holder is created lazily on first read, so reading Appearance is enough to
                // allocate it and hook its change notifications.
                if (this.controlAppearance == null)
				{
                    this.controlAppearance = new MonoAppearanceHolder
                    {
                        Collection = this.Appearances
                    };
                    this.controlAppearance.SubObjectPropChanged += new Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler(SubObjectPropChangeHandler);
                }

				return this.controlAppearance.Appearance;
			}

			set
			{
				if (this.controlAppearance != null)
				{
					// Assigning the same appearance instance again is a no-op, which avoids
					// re-routing the holder to the collection.
					if (this.controlAppearance.HasAppearance && ReferenceEquals(value, this.controlAppearance.Appearance))
						return;
				}
				else
				{
					// Created here without a collection; the collection is assigned just below for
					// both new and existing holders.
					this.controlAppearance = new MonoAppearanceHolder();
					this.controlAppearance.SubObjectPropChanged += new Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler(SubObjectPropChangeHandler);
				}

				// Re-set on every assignment so the holder always points at the control's current
				// Appearances collection.
				this.controlAppearance.Collection = this.Appearances;
				this.controlAppearance.Appearance = value;
			}
		}
		#endregion Appearance storage

		/// <summary>
		/// Gets or sets the maximum length of text that the user can enter.
		/// </summary>
		public virtual int MaxLength
		{
			get { return this._maxLength; }
			set { this._maxLength = value; }
		}

		/// <summary>
		/// Gets/sets the text within the control.
		/// </summary>
		public override string Text
		{
			get
			{
				return base.Text;
			}
			// TextChanged fires after base.Text is updated, so handlers reading Text see
			// the new value.
			set
			{
				base.Text = value;

				// Call the TextChanged event handlers
				if (this.TextChanged != null)
					this.TextChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// The Value property differs from the <see cref="Text"/> property
		/// in that setting the Value will also fire the ValueChanged event along with the 
		/// TextChanged event. Make sure and <b>do not</b> set the Value property
		/// from within a ValueChanged eventhandler, or your program will enter an infinite recursive loop.
		/// </p>
		/// </remarks>
		/// <seealso cref="Text"/>
		/// <seealso cref="ValueChanged"/>
		/// <seealso cref="TextChanged"/>
		public virtual string Value
		{
			get
			{
				return this.Text;
			}

			// Setting Value raises TextChanged first and then ValueChanged.
			set
			{
				this.Text = value;

				// Call the ValueChanged event handlers
				if (this.ValueChanged != null)
					this.ValueChanged(this, EventArgs.Empty);
			}
		}

		public virtual bool ReadOnly
		{
			get { return this._readOnly; }
			set { this._readOnly = value; }
		}

		/// <summary>
		/// Hides the base TextChanged event; the constructor subscribes OnTextChanged to this one.
		/// </summary>
		public new event System.EventHandler TextChanged;

		// The ValueChanged event is fired whenever the program
		// sets the value of the text in the control
		//
		public virtual event EventHandler ValueChanged;

		/// <summary>
		/// Occurs when a user clicks the edit button in the edit control.
		/// </summary>
		public virtual new event MonoEditorButtonEventHandler EditorButtonClick;

		/// <summary>
		/// Retrieves text associated with the control.
		/// </summary>
        protected virtual string GetText()
        {
            return this.textValue;
        }

		/// <summary>
		/// Sets text associated with the control.
		/// </summary>
        protected void SetText(string text)
        {
            if (text == null)
                text = string.Empty;

            // Null becomes an empty string; other text is stored as given.
            this.textValue = text;
        }

        /// <summary>
        /// Selects all contained text.
        /// </summary>
        public void SelectAll()
        { }

		#region OnXXX handlers

		protected virtual void SubObjectPropChangeHandler(PropChangeInfo propchange)
		{
			// NOP, do nothing
		}

		/// <summary>
		/// Forwards this control's TextChanged to OnTextChanged(EventArgs), so the base notification
		/// and a derived control's override (KSTextBox2 marks typed text for its dictionary) also run.
		/// </summary>
		protected virtual void OnTextChanged(object sender, EventArgs e)
		{
			OnTextChanged(e);
		}

		protected virtual void OnValueChanged(object sender, EventArgs e)
		{
		}
		#endregion OnXXX handlers

		#region PerformXXX

		/// <summary>
		/// Raises the hiding EditorButtonClick with this control as sender, whatever sender was
		/// passed in.
		/// </summary>
		internal virtual void PerformEditorButtonClick(object sender, MonoEditorButtonEventArgs args)
		{
			if (this.EditorButtonClick != null)
				this.EditorButtonClick(this, args);
		}

		#endregion PerformXXX

		public MonoTextEditorControlBase()
		{
			this.TextChanged += new System.EventHandler(this.OnTextChanged);
		}  // CTor
	}
}
