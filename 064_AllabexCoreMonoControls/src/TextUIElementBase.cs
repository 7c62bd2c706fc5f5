using System;
using Gdk;
using Pango;

namespace Allabex.Core.MonoControls
{
    using System;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Abstract base class for UI-Elements that display text.
    /// </summary>
    public abstract class TextUIElementBase : MonoUIElement
    {
        #region TextElemToolTipItem Class

        /// <summary>
        /// Tooltip provider used when text is clipped: it shows the element's full text, then lets
        /// any tooltip item set on the base element refine the result.
        /// </summary>
        private class TextElemToolTipItem : IToolTipItem
        {
            MonoToolTipInfo IToolTipItem.GetToolTipInfo(Point mousePosition, MonoUIElement element, MonoUIElement previousToolTipElement, MonoToolTipInfo toolTipInfoDefault)
            {
                TextUIElementBase textElement = element as TextUIElementBase;
                if (textElement != null)
                {
                    // The text is written into the default info first, so a chained item can still
                    // replace or extend it.
                    toolTipInfoDefault.ToolTipText = textElement.Text;

                    IToolTipItem itemBase = textElement.ToolTipItemBase;
                    if (itemBase != null)
                        toolTipInfoDefault = itemBase.GetToolTipInfo(mousePosition, element, previousToolTipElement, toolTipInfoDefault);
                }

                return toolTipInfoDefault;
            } 
        }
        #endregion //TextElemToolTipItem Class

        #region Private Vars

        private MonoMouseButtons focusableMonoMouseButtons = MonoMouseButtons.Left | MonoMouseButtons.Middle | MonoMouseButtons.Right;

        bool mouseDown;
        bool mouseDownOverText;

        private Size textSize = Size.Empty;
        private bool         rotated; 
        private bool trackCharactersRendered;

        private float firstTabOffset = -1;

        private float[] tabStops;

        private bool trackTextArea = true;

        private bool toolTipEnabled;
        /// <summary>
        /// One stateless instance is shared by all text elements and created on first use.
        /// </summary>
        private static TextElemToolTipItem textElemToolTipItem;
        private TextOrientationInfo textOrientation;
        private MonoUIElementEventHandler elementClickDelegate;

        #endregion //Private Vars

        #region Properties

            #region Abstract Properties
            /// <summary>
            /// The text that will be displayed within this element
            /// </summary>
            public abstract string Text              
            {
                get;
                set;
            }

            /// <summary>
            /// Indicates if multiple lines of text can be displayed within this element.
            /// </summary>
            public abstract bool MultiLine      
            { 
                get;
                set;
            }

            /// <summary>
            /// Indicates if text should be wrapped if it doesn't fit on one line
            /// </summary>
            public abstract bool WrapText
            {
                get;
                set;
            }

            /// <summary>
            /// Amount of space that should be left between the text and the edges of the element. Total width of text will be Width - (2 * Padding.Width)
            /// </summary>
            public abstract Size Padding
            {
                get;
                set;
            }

            /// <summary>
            /// Indicates whether text should be displayed vertically
            /// </summary>
            public abstract bool Vertical
            {
                get;
                set;
            }

            /// <summary>
            /// Indicates whether ampersands (&amp;&amp;) are displayed in the control's text as ampersands, or used to create keyboard shortcuts. The default is Show, which causes the control's text to retain the ampersands.
            /// </summary>
            /// <remarks>
            /// <p class="body">You can add an ampersand in your string by typing two ampersands, and a keyboard shortcut can be created by typing the ampersand before any letter. Also note, ampersands are removed when set to HideKeyboardCues.</p>
            /// </remarks>
            public abstract HotkeyPrefix HotkeyPrefix
            {
                get;
                set;
            }

            #endregion //Abstract Properties

            #region Concrete Properties

        /// <summary>
        /// Indicates the offset of the first tab stop. The default is -1.
        /// </summary>
            public float FirstTabOffset
            {
                get { return this.firstTabOffset; }
                set { this.firstTabOffset = value; }
            }

            /// <summary>
            /// An array of floating point numbers that represent the distance between tab stops for custom setting of the tab stops
            /// </summary>
            public float[] TabStops
            {
                get { return tabStops; }
                set { this.tabStops = value; }
            }

            /// <summary>
            /// Indicates whether the element should keep track of the number of characters actually rendered (see <see cref="CharactersRendered"/>).
            /// </summary>
            public bool TrackCharactersRendered
            {
                get { return this.trackCharactersRendered; }
                set { this.trackCharactersRendered = value; }
            }

            /// <summary>
            /// Indicates whether the text area is tracked. Enabled by default.
            /// </summary>
            public bool TrackTextArea
            {
                get { return trackTextArea; }
                set { trackTextArea = value; }
            }


            /// <summary>
            /// Similar to TrackCharactersRendered, but doesn't track autmatically and returns the number of characterss rendered in the last paint.
            /// </summary>
            public int CharactersRendered
            {
                get 
                { 
                    return 0;
                }
            }

            /// <summary>
            /// Returns the cached text size.
            /// </summary>
            public Size TextSize 
            {
                get 
                {
                    return this.textSize;
                }
            }

            /// <summary>
            /// Determines the mouse buttons that allow an element to become focused. The default is Left | Middle | Right.
            /// </summary>
            public MonoMouseButtons FocusableMonoMouseButtons
            {
                get { return this.focusableMonoMouseButtons; }
                set { this.focusableMonoMouseButtons = value; }
            }
        
            /// <summary>
            /// Indicates whether the text is rotated with the element
            /// </summary>
            public bool Rotated
            {
                get { return this.rotated; }
                set
                {
                    // Setting the same value again does no invalidation.
                    if (this.rotated == value)
                        return;

                    this.rotated = value;

                    // No invalidation is requested while the element is being drawn; the change is
                    // picked up on the next paint.
                    if (this.IsDrawing)
                        return;

            		this.Invalidate();
                }
            }


        /// <summary>
        /// An explicit TextOrientation overrides Rotated; only when it is null does Rotated take
        /// effect.
        /// </summary>
        internal bool RotatedResolved { get { return null == this.textOrientation && Rotated; } }

        /// <summary>
        /// Returns the rectangle in which the text is drawn
        /// </summary>
        public Rectangle TextArea
        {
            get
            {
                return Rectangle.Empty;
            }
        }	

            #endregion //Concrete Properties
            #region Derived Properties
            protected virtual bool DrawsBackColor
            {
                get
                {
                    return false;
                }
            }

            protected virtual bool DrawsImageBackground
            {
                get
                {
                    return false;
                }
            }
            
        /// <summary>
        /// As with RotatedResolved, Vertical matters only while TextOrientation is null.
        /// </summary>
        internal bool VerticalResolved { get { return null == this.textOrientation && Vertical; } }

        /// <summary>
        /// Returns the rectangle of this element inside the <see cref="Padding"/>
        /// </summary>
        public Rectangle RectInsidePadding
        {
            get
            {
                Rectangle rectInsideBorders = RectInsideBorders;
                Size padding = Padding;
                // Padding is applied only when a dimension is positive; a padding of zero leaves
                // the rect inside the borders as it is.
                if (padding.Width > 0 || padding.Height > 0)
                    rectInsideBorders.Inflate(-padding.Width, -padding.Height);

                return rectInsideBorders;
            }
        }

        /// <summary>
        /// Controls whether the tooltip will display when the displayed text has been clipped (note, clpping based on the <see cref="MonoUIElement.ClipRect"/>).
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// If <b>TrackCharactersRendered</b> and <b>ToolTipEnabled</b> are set, the tooltip will automatically display when the text has been clipped.</p>
        /// <seealso cref="TrackCharactersRendered"/>
        /// </remarks>
        public bool ToolTipEnabled
        {
            get { return this.toolTipEnabled; }
            set { this.toolTipEnabled = value; }
        }

        /// <summary>
        /// Indicates whether all of the text is visible based on the current <see cref="MonoUIElement.ClipRect"/> setting.
        /// </summary>
        public bool IsTextFullyVisible
        {
            get
            {
                string text = Text;
                // Null or empty text is always reported as fully visible, so no tooltip is shown
                // for it.
                if (text != null && text.Length > 0)
                {
                    if (this.CharactersRendered < text.Length)
                        return false;

                    Rectangle textArea = this.TextArea;
                    // The text area counts as clipped when any part of it falls outside ClipRect.
                    if (textArea != Rectangle.Intersect(textArea, ClipRect))
                        return false;
                }

                return true;
            }
        }

        private IToolTipItem ToolTipItemBase
        {
            get
            {
                // Gives the nested tooltip item access to the base property that this class
                // overrides.
                return base.ToolTipItem;
            }
        }

        public override IToolTipItem ToolTipItem
        {
            get
            {
                // The text tooltip replaces the assigned item only when enabled and the text is
                // clipped; otherwise the assigned item is returned unchanged.
                if (!ToolTipEnabled || IsTextFullyVisible)
                    return base.ToolTipItem;

                if (null == textElemToolTipItem)
                    textElemToolTipItem = new TextUIElementBase.TextElemToolTipItem();

                return textElemToolTipItem;
            }
            set
            {
                // The setter stores into the base, which the text tooltip item then chains to.
                base.ToolTipItem = value;
            }
        }

        protected internal virtual bool NoPadding { get { return false; } }

            #endregion //Derived Properties

        #region TextOrientation
        /// <summary>
        /// Determines the orientation of the text.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property will override the <see cref="TextUIElementBase.Rotated"/> and <see cref="TextUIElementBase.Vertical"/> properties if specified.</p>
        /// </remarks>
        public TextOrientationInfo TextOrientation
        {
            get { return this.textOrientation; }
            set
            {
                // object.Equals handles null on either side and compares by value, so assigning an
                // equal orientation skips invalidation.
                if (object.Equals(this.textOrientation, value))
                    return;

                this.textOrientation = value;

                if (this.IsDrawing)
                    return;

                this.Invalidate();
            }
        }

        #endregion TextOrientation

            #endregion //Properties

        #region ElementClick Support

        /// <summary>
        /// Event raised when the element is clicked and the element requires a single left-click to initiate editing.
        /// </summary>
        public event MonoUIElementEventHandler ElementClick
        {
            add
            {
                // The first handler is stored directly; later ones are combined into the multicast
                // delegate.
                if (this.elementClickDelegate == null)
                    this.elementClickDelegate = value;
                else
                    this.elementClickDelegate += value;
            }
            remove
            {
                // Removing from an empty list is a no-op.
                if (this.elementClickDelegate == null)
                    return;

                this.elementClickDelegate -= value;
            }

        }

        /// <summary>
        /// Overridden. Invoked when a mouse-down action occurs on the element and the left mouse button was not pressed (else, the standard editing workflow occurs).
        /// </summary>
        protected internal override bool OnMouseDown(MonoMouseEventArgs e, bool adjustableArea, ref MonoUIElement captureMouseForElement)
        {
            if (!this.Enabled)
                return base.OnMouseDown(e, adjustableArea, ref captureMouseForElement);

            // Left clicks keep the standard editing behaviour; only other buttons, and only with
            // an ElementClick handler, capture the mouse here.
            if (e.Button == MonoMouseButtons.Left)
                return base.OnMouseDown(e, adjustableArea, ref captureMouseForElement);

            if (this.elementClickDelegate == null)
                return base.OnMouseDown(e, adjustableArea, ref captureMouseForElement);

            this.mouseDown = true;
            // Claims mouse capture so the matching mouse-up comes back to this element.
            captureMouseForElement = this;
            return true;
        }

        /// <summary>
        /// Overridden. Invoked when the mouse moved over the element.
        /// </summary>
        protected internal override void OnMouseMove(MonoMouseEventArgs e)
        {
            if (this.mouseDown)
            {
                // Any movement while the button is held clears the flag; it is never set to true
                // in this class.
                this.mouseDownOverText = false;
                
            }
            else
                base.OnMouseMove(e);
        }

        /// <summary>
        /// Overridden. Invoked when mouse button is released.
        /// </summary>
        protected internal override bool OnMouseUp(MonoMouseEventArgs e)
        {
            if (!this.mouseDown)
                return base.OnMouseUp(e);

            // While mouseDownOverText is false the mouse-up is reported as handled.
            bool firedEvent = !this.mouseDownOverText;
            // Flags are cleared before returning so a later press starts from a clean state.
            this.ResetCaptureFlags();

            if (firedEvent)
                this.FireClickEvent();

            return firedEvent;
        }

        /// <summary>
        /// Resets flags related to capturing of the mouse by the element.
        /// </summary>
        protected void ResetCaptureFlags()
        {
            this.mouseDown = false;
            this.mouseDownOverText = false;
        }

        /// <summary>
        /// Overriden. Invoked when the element should 'abort' the mouse capturing operation. 
        /// </summary>
        protected internal override void OnCaptureAborted()
        {
            this.ResetCaptureFlags();
        }

        /// <summary>
        /// Raises the <see cref="ElementClick"/> event.
        /// </summary>
        public void FireClickEvent()
        {
            if (this.elementClickDelegate == null) return;

            // The event needs an owning control as sender; with none, no handler runs.
            MonoControl control = Control;
            if (control == null)
                return;

            this.elementClickDelegate((MonoControl)control, new MonoUIElementEventArgs(this));
        }

        /// <summary>
        /// Invoked when the element is clicked. Fires an event handler if set via the <see cref="TextUIElementBase.ElementClick"/> event.
        /// </summary>
        protected internal override void OnClick()
        {
            // A registered ElementClick replaces the base click behaviour instead of adding to it.
            if (this.elementClickDelegate != null)
                this.FireClickEvent();
            else
                base.OnClick();
        }
            #endregion

        #region Construction/Destruction

        static TextUIElementBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextUIElementBase"/> class.
        /// </summary>
        /// <param name="parent">The UIElement that contains this instance (may not be null).</param>
        protected TextUIElementBase(MonoUIElement parent)
            : base(parent)
            {
            // The check runs only after the base constructor has already received the null parent.
            if (parent == null)
                throw new ArgumentNullException();
			}

        #endregion //Construction/Destruction

        #region Methods

        /// <summary>
        /// Allows derived classes to adjsut the display area used for drawing the text.
        /// </summary>
        /// <param name="displayRect">The display rectangle that will be used</param>
        protected virtual void AdjustTextDisplayRect(ref Rectangle displayRect)
        {
            
        }

        /// <summary>
        /// Draws the background color of the element. If <see cref="DrawsBackColor"/> is false, does nothing.
        /// </summary>
        /// <param name="drawParams">Parameters used for drawing.</param>
        protected override void DrawBackColor(ref UIElementDrawParams drawParams)
        {
            if (!this.DrawsBackColor)
                return;

            base.DrawBackColor(ref drawParams);
        }

        /// <summary>
        /// Draws the background image of the element. If <see cref="DrawsImageBackground"/> is false, does nothing.
        /// </summary>
        /// <param name="drawParams">Parameters used for drawing.</param>
        protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
        {
            if (!this.DrawsImageBackground )
                return;

            base.DrawImageBackground(ref drawParams);
        }

        internal void InternalAdjustTextDisplayRect(ref Rectangle rect)
        {
            AdjustTextDisplayRect(ref rect);
        }

        /// <summary>
        /// Draws the foreground of this element. Nothing is drawn here.
        /// </summary>
        /// <param name="drawParams">Parameters used for drawing.</param>
        protected override void DrawForeground(ref UIElementDrawParams drawParams)
        {
        }

        /// <summary>
        /// Retrieves a given context instance (if found).
        /// </summary>
        /// <param name="type">The type of context being requested</param>
        ///	<param name="checkParentElementContexts">If true then element contexts from the <b>ParentElement</b> chain will be checked (defaults to true) </param>
        /// <returns>The context instance or null if no context match is found.</returns>
        public override object GetContext(System.Type type, bool checkParentElementContexts)
        {
            if (type == typeof(string))
                return this.Text;

            return base.GetContext(type, checkParentElementContexts);
        }

        /// <summary>
        /// Returns the number of lines that were rendered when the text was last drawn within the bounds of this element.
        /// </summary><remarks>
        /// <p class="body">
        /// Some elements may buffer the text internally to other formatting attributes such as <see cref="TextUIElementBase.Rotated"/> and 
        /// <see cref="TextUIElementBase.Vertical"/>. In those situations the reported line number will not match the values until the element is redrawn. 
        /// To be sure the element has formatted the text with the current values call <see cref="MonoUIElement.Invalidate"/>.
        /// </p>
        /// <seealso cref="TextUIElementBase.GetLineNumber"/>
        /// </remarks>
        public int GetLineCount()
        {
            // Line count is derived from the line index of the last character; a zero line index
            // yields a count of 1.
            int lineNumber = this.GetLineNumber(this.Text.Length);

            int result = lineNumber + 1;

            // a trailing newline adds an empty last line when GDI+ text rendering is used
            if (this.Text.EndsWith(Environment.NewLine) && this.GetUseGDIPlus())
                result++;

            return result;
        }

        /// <summary>
        /// Returns the index of the line that contains the character specified.
        /// </summary>
        /// <param name="caretPosition">The index of the character.</param>
        /// <returns>The zero-based index of the line.</returns>
        /// <seealso cref="TextUIElementBase.GetLineCount"/>
        public int GetLineNumber(int caretPosition)
        {
            int charactersRendered;
            int linesRendered;
            // Measures up to and including the caret character, hence the +1.
            GetTextMeasurementInfo( caretPosition + 1, out charactersRendered, out linesRendered );

            //the number of lines returned is one greater than the line index so just 
            //subtract one so it's a valid index 
            return Math.Max(linesRendered - 1, 0);
        }

        private void GetTextMeasurementInfo(int maxCharactersRendered, out int charactersRendered, out int linesRendered)
        {
            charactersRendered = 0;
            linesRendered = 0;
        }

        private bool GetUseGDIPlus()
        {
            return false;
        }

        #endregion //Methods
    }
}
